/*
 * Checks that an image-file control keeps its file name through the settings XML and writes a load
 * line and an image line for the emulator. Check reports an image file that does not exist, while
 * an empty name writes nothing and passes.
 */
using System.Collections.Generic;
using System.IO;
using PAlpha;
using Xunit;

namespace PAlpha.Tests;

public class DiskImageTests
{
    [Fact]
    public void SavesLoadsWritesAndChecksTheImageFile()
    {
        string image = Path.GetTempFileName();
        ImageFileControl disk = new ImageFileControl { Label = "DKA0", FileName = image };

        string settings = TestSupport.Settings(disk);
        Assert.Equal("<DKA0><FileName>" + image + "</FileName></DKA0>", settings);
        ImageFileControl loaded = new ImageFileControl { Label = "DKA0" };
        TestSupport.Load(loaded, settings);
        Assert.Equal(image, loaded.FileName);

        Assert.Equal(new[] { "load DKA0", "DKA0.image=\"" + image + "\"" }, TestSupport.EmulatorLines(disk));

        List<string> errors = new List<string>();
        ((IConfig)disk).Check(errors);
        Assert.Empty(errors);
        // Once the file is deleted, the same Check call fails. The errors list is never cleared,
        // so Single also proves that the first call added nothing.
        File.Delete(image);
        ((IConfig)disk).Check(errors);
        Assert.Equal("Image file " + image + " for DKA0 does not exist", Assert.Single(errors));
    }

    [Fact]
    public void AnEmptyNameWritesNothingAndPassesTheCheck()
    {
        ImageFileControl disk = new ImageFileControl { Label = "DKA0" };
        List<string> errors = new List<string>();
        ((IConfig)disk).Check(errors);
        Assert.Empty(errors);
        Assert.Empty(TestSupport.EmulatorLines(disk));
    }
}
