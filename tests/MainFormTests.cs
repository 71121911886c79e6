/*
 * Drives the main form end to end. One form chooses a disk image, the wired adaptor and the
 * exclusive mode and then saves, and the test checks the settings XML and the emulator config that
 * are written. A second form must then open with the same choices. Each form lives in a
 * non-inlined method, so it is out of reach when FinalizeLoggers is called afterwards.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PAlpha;
using Xunit;

namespace PAlpha.Tests;

public class MainFormTests
{
    private static readonly string SettingsFile = Path.Combine(Application.CommonAppDataPath, "PAlpha.xml");
    private static readonly string EmulatorConfigFile = Path.Combine(Application.CommonAppDataPath, "alpha.cfg");

    private static T Find<T>(Form form, string name) where T : Control
    {
        // Searches all nested controls by name and fails unless exactly one matches.
        return (T)form.Controls.Find(name, true).Single();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ChooseAndSave(string image)
    {
        using (MainForm form = new MainForm())
        {
            form.Show();
            ComboBox mappings = Find<ComboBox>(form, "theMappingBox");
            Assert.Equal(new[] { "None", "Wired Ethernet Adapter", "Wireless Network Adapter" },
                mappings.Items.Cast<object>().Select(mapping => mapping.ToString()));

            Find<ImageFileControl>(form, "theDiskImage").FileName = image;
            // Choosing the wired adaptor fills the mode box with its two modes. Index 1 is
            // EXCLUSIVE_DELAYED, shown by its description Exclusive.
            mappings.SelectedIndex = 1;
            ComboBox modes = Find<ComboBox>(form, "theModeBox");
            Assert.Equal(new[] { "Shared", "Exclusive" }, modes.Items.Cast<string>());
            modes.SelectedIndex = 1;
            Find<Button>(form, "theSaveButton").PerformClick();
            Assert.Contains("Saved " + SettingsFile, Find<TextBox>(form, "theLogBox").Text);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void Reopen(string image)
    {
        using (MainForm form = new MainForm())
        {
            form.Show();
            Assert.Equal(image, Find<ImageFileControl>(form, "theDiskImage").FileName);
            Assert.Equal("Wired Ethernet Adapter", Find<ComboBox>(form, "theMappingBox").Text);
            Assert.Equal("Exclusive", Find<ComboBox>(form, "theModeBox").Text);
            Assert.Equal("08-00-2B-12-34-56", Find<MacAddressControl>(form, "theMacAddress").Text);
        }
    }

    [Fact]
    public void SavesTheChosenDiskAndAdaptorAndOpensWithThem()
    {
        // Deleting the settings first means the reopened form can only show what this run saved.
        File.Delete(SettingsFile);
        string image = Path.GetTempFileName();
        try
        {
            TestSupport.FinalizeLoggers();
            ChooseAndSave(image);
            string settings = File.ReadAllText(SettingsFile);
            Assert.Contains("<FileName>" + image + "</FileName>", settings);
            Assert.Contains("<DisplayName>Wired Ethernet Adapter</DisplayName>", settings);
            Assert.Contains("<MappingMode>EXCLUSIVE_DELAYED</MappingMode>", settings);
            string[] lines = File.ReadAllLines(EmulatorConfigFile);
            // ESA0.iface gets the adaptor's bind name, not its display name, and the address is
            // the unchanged hardware address.
            Assert.Equal(new[] { "load DKA0", "DKA0.image=\"" + image + "\"", "ESA0.iface=\"" + TestSupport.Adaptors()[0].BindName + "\"",
                "ESA0.mapping_mode=EXCLUSIVE_DELAYED", "ESA0.macaddr=\"08-00-2B-12-34-56\"" }, lines);

            TestSupport.FinalizeLoggers();
            Reopen(image);
        }
        finally
        {
            // The image is deleted only after the reopen, which expects its name to still be in
            // the settings.
            File.Delete(image);
            TestSupport.FinalizeLoggers();
        }
    }
}
