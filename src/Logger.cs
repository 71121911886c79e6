/*
 * Writes each logged line to a rotating file under the common application data folder and to an
 * in-memory buffer of recent lines. It then raises LogEvent with the buffer's contents so
 * listeners can show the whole recent log.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PAlpha {
    
    /// <summary>
    /// Summary description for Logger.
    /// </summary>
    public class Logger {

		public event LogEventHandler LogEvent;

        private StreamWriter  theFile;
        private int           theFileIndex;
        private int           theFileLineNum;
        private CyclicBuffer<string> theBuffer;

        public Logger() {
            // Write the log to the common application data directory.
            theFile = new StreamWriter(Application.CommonAppDataPath + @"\alpha0.log", true);
            theBuffer = new CyclicBuffer<string>(1024);
        }

        ~Logger() {
            try
            {
                theFile.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The count covers only lines written since construction or the last rotation, so
        /// alpha0.log, opened for appending, can grow past 10000 lines. Each rotation alternates
        /// between alpha0.log and alpha1.log and overwrites the one it opens.
        /// </summary>
        private void LogToFile(string line)
        {
            // Rotate in a new file if we have gotten too big.
            if (theFileLineNum == 10000)
            {
                theFile.Close();
                // Flip the file index.
                this.theFileIndex = (this.theFileIndex == 0) ? 1 : 0;
                theFile = new StreamWriter(Application.CommonAppDataPath + string.Format(@"\alpha{0}.log", theFileIndex), false);
                theFileLineNum = 0;
            }

            theFile.WriteLine(line);
            // Flushing every line keeps the file current even if the process ends before the
            // finalizer closes it.
            theFile.Flush();
            theFileLineNum++;
        }

        public void LogLine(string line) {
            LogToFile(line);
            theBuffer.Append(line);
            TriggerLogEvent(theBuffer.Elements);
        }

        private void TriggerLogEvent(string[] lines) {
            if (LogEvent != null)
                LogEvent(this, new LogEventArgs(lines));
        }
    }

    public class LogEventArgs : EventArgs {
        private string[] theLines;

        public LogEventArgs(string[] lines) {
            theLines = lines;
        }

        public string[] Lines {
            get {
                return theLines;
            }
        }
    }
}
