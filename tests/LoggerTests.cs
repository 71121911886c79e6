/*
 * Checks that a logger hands its listeners the latest 1024 lines and starts the next numbered log
 * file after each 10000 lines.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PAlpha;
using Xunit;

namespace PAlpha.Tests;

public class LoggerTests
{
    private static string LogFile(int index)
    {
        return Path.Combine(Application.CommonAppDataPath, "alpha" + index + ".log");
    }

    private static string Read(string file)
    {
        using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            return new StreamReader(stream).ReadToEnd();
    }

    /// <summary>
    /// NoInlining keeps the logger local to this frame, so it is out of reach once the call returns
    /// and before the test reads the files.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string[] LogLines(int count)
    {
        Logger logger = new Logger();
        string[] latest = null;
        logger.LogEvent += (sender, args) => latest = args.Lines;
        for (int i = 0; i < count; i++)
            logger.LogLine("line " + i);
        return latest;
    }

    [Fact]
    public void HandsOnTheLatestLinesAndSwitchesFileEvery10000Lines()
    {
        TestSupport.FinalizeLoggers();
        string[] latest = LogLines(10001);
        TestSupport.FinalizeLoggers();

        Assert.Equal(1024, latest.Length);
        Assert.Equal("line 8977", latest[0]);
        Assert.Equal("line 10000", latest[1023]);
        Assert.EndsWith("line 9998\nline 9999\n", Read(LogFile(0)).Replace("\r", ""));
        Assert.Equal("line 10000\n", Read(LogFile(1)).Replace("\r", ""));
    }
}
