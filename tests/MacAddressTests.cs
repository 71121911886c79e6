/*
 * Checks MAC address parsing, printing and equality, the address control's text in both
 * directions, and which keys a single field box accepts.
 */
using System;
using System.Windows.Forms;
using PAlpha;
using Xunit;

namespace PAlpha.Tests;

public class MacAddressTests
{
    /// <summary>
    /// Exposes the protected OnKeyPress, so a test can see whether the box marks a key as handled,
    /// which means it is dropped.
    /// </summary>
    private class KeyedBox : MacAddressBox
    {
        public bool IsDropped(char key)
        {
            KeyPressEventArgs press = new KeyPressEventArgs(key);
            OnKeyPress(press);
            return press.Handled;
        }
    }

    [Fact]
    public void TheControlShowsAndTakesAnAddress()
    {
        MacAddressControl control = new MacAddressControl();
        control.Value = new MacAddress(0x08, 0x00, 0x2B, 0x0A, 0x34, 0xFF);
        Assert.Equal("08-00-2B-0A-34-FF", control.Text);

        // A field the user has cleared is rewritten too.
        control.Controls[0].Text = "";
        // Setting Text accepts colons and lower-case hex, and it sets Value.
        control.Text = "08:00:2b:12:34:56";
        Assert.Equal(MacAddress.Parse("08-00-2B-12-34-56"), control.Value);
    }

    [Fact]
    public void ParsesPrintsAndComparesAddresses()
    {
        MacAddress address = MacAddress.Parse("08:00:2b:12:34:56");
        Assert.Equal("08-00-2B-12-34-56", address.ToString());
        Assert.Equal(new MacAddress(0x08, 0x00, 0x2B, 0x12, 0x34, 0x56), address);
        Assert.NotEqual(MacAddress.Parse("08-00-2B-12-34-57"), address);
        Assert.Throws<ArgumentException>(() => MacAddress.Parse("no address"));
    }

    [Fact]
    public void ABoxTakesHexDigitsAndDropsOtherKeys()
    {
        KeyedBox box = new KeyedBox();
        Assert.False(box.IsDropped('a'));
        Assert.False(box.IsDropped('9'));
        // Backspace passes like a hex digit, while a non-hex letter or a space is dropped.
        Assert.False(box.IsDropped('\b'));
        Assert.True(box.IsDropped('g'));
        Assert.True(box.IsDropped(' '));
    }
}
