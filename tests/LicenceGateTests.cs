/*
 * Runs the built program under mono as a user would and answers its licensing windows with
 * xdotool. Each refusal must end the program with exit code 1 without the main window, named
 * PAlpha, ever appearing. The key file PAlpha.ini beside the program decides which window shows:
 * no file gives the licensing error, and an empty file gives the licence check.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using PAlpha;
using Xunit;

namespace PAlpha.Tests;

/// <summary>
/// Starts the program as a user does and answers its licensing windows with xdotool.
/// </summary>
public class LicenceGateTests
{
    private static readonly string ProgramDir = Path.GetDirectoryName(typeof(PPlusForm).Assembly.Location);

    private static string Xdotool(string arguments)
    {
        ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
        using (Process xdotool = Process.Start(start))
        {
            string output = xdotool.StandardOutput.ReadToEnd();
            xdotool.WaitForExit();
            // Only the first output line is kept; for a search this is the first matching window
            // id, or an empty string when nothing matches.
            return output.Split('\n')[0].Trim();
        }
    }

    /// <summary>
    /// Starts the program, waits for the named window, clicks the answer and returns the exit
    /// code. The main window must never appear.
    /// </summary>
    private static int StartAndAnswer(string windowName, string button)
    {
        using (Process program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramDir, "PAlpha.exe") + "\"") { UseShellExecute = false }))
        {
            try
            {
                string window = "";
                // Polls every 100 ms for at most about 30 seconds and stops early if the program
                // exits, so an early exit fails the NotEqual below.
                for (int i = 0; i < 300 && window == "" && !program.HasExited; i++)
                {
                    Thread.Sleep(100);
                    window = Xdotool("search --name \"^" + windowName + "$\"");
                }
                Assert.NotEqual("", window);
                Thread.Sleep(1000);
                // %1 is the first window the search found, the button, which is clicked 10 pixels
                // in from its corner.
                Xdotool("search --name \"^" + button + "$\" mousemove --window %1 10 10 click 1");
                // For up to about 10 seconds while the program winds down, the main window must
                // still not have appeared.
                for (int i = 0; i < 100 && !program.HasExited; i++)
                {
                    Assert.Equal("", Xdotool("search --name \"^PAlpha$\""));
                    Thread.Sleep(100);
                }
                Assert.True(program.WaitForExit(10000));
                return program.ExitCode;
            }
            finally
            {
                if (!program.HasExited)
                    program.Kill();
            }
        }
    }

    [Fact]
    public void WithoutAKeyFileTheProgramStopsAtTheLicensingMessage()
    {
        File.Delete(Path.Combine(ProgramDir, "PAlpha.ini"));
        Assert.Equal(1, StartAndAnswer("Licensing error", "OK"));
    }

    [Fact]
    public void ARefusedKeyShowsTheLicenceCheckAndCancelStops()
    {
        string keyFile = Path.Combine(ProgramDir, "PAlpha.ini");
        File.WriteAllText(keyFile, "");
        try
        {
            Assert.Equal(1, StartAndAnswer("License check", "Cancel"));
        }
        finally
        {
            File.Delete(keyFile);
        }
    }
}
