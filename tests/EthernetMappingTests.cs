using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PAlpha;
using Xunit;

namespace PAlpha.Tests;

public class EthernetMappingTests
{
    /// <summary>
    /// The settings of a default None mapping; the tests derive other documents from it by text
    /// replacement.
    /// </summary>
    private const string None = "<EN0><DisplayName>None</DisplayName><BindName>Loopback</BindName>"
        + "<MappingMode>EXCLUSIVE_IMMEDIATE</MappingMode></EN0>";

    [Fact]
    public void TheNoneMappingSavesLoadsAndWritesItsLines()
    {
        EthernetMappingNone mapping = new EthernetMappingNone();
        Assert.Equal(None, TestSupport.Settings(mapping));
        Assert.Equal(new[] { "ESA0.iface=\"Loopback\"", "ESA0.mapping_mode=EXCLUSIVE_IMMEDIATE", "ESA0.macaddr=\"00-00-00-00-00-01\"" },
            TestSupport.EmulatorLines(mapping));

        // Loading overwrites the name and mode of the same mapping object. A mode text that is not
        // an enum member name, even the shown description Exclusive, throws ArgumentException.
        TestSupport.Load(mapping, None.Replace(">None<", ">Wired<").Replace("EXCLUSIVE_IMMEDIATE", "EXCLUSIVE_DELAYED"));
        Assert.Equal("Wired", mapping.DisplayName);
        Assert.Equal(EthernetMapping.Mode.EXCLUSIVE_DELAYED, mapping.CurrentMode);
        Assert.Throws<ArgumentException>(() => TestSupport.Load(mapping, None.Replace("EXCLUSIVE_IMMEDIATE", "Exclusive")));
    }

    [Fact]
    public void SharedModeRaisesBytesOneToFiveEachWrapping()
    {
        EthernetMappingNone mapping = new EthernetMappingNone();
        mapping.MacAddress = MacAddress.Parse("08-00-2B-12-34-FF");
        mapping.CurrentMode = EthernetMapping.Mode.SHARED;
        string[] lines = TestSupport.EmulatorLines(mapping);
        Assert.Equal("ESA0.mapping_mode=SHARED", lines[1]);
        // Bytes one to five each go up by one modulo 256 and byte zero stays: 08-00-2B-12-34-FF
        // becomes 08, then 00→01, 2B→2C, 12→13, 34→35, FF→00.
        Assert.Equal("ESA0.macaddr=\"08-01-2C-13-35-00\"", lines[2]);
    }

    [Fact]
    public void AModeIsShownByItsDescription()
    {
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(EthernetMapping.Mode));
        Assert.Equal("Exclusive (no promiscuous)", converter.ConvertToString(EthernetMapping.Mode.EXCLUSIVE_IMMEDIATE));
        Assert.Equal("Exclusive", converter.ConvertToString(EthernetMapping.Mode.EXCLUSIVE_DELAYED));
    }

    [Fact]
    public void EachAdaptorBecomesAMappingOfItsKind()
    {
        List<NetCfgComponent> adaptors = TestSupport.Adaptors();
        EthernetMappingPhysical wired = TestSupport.Make(adaptors[0]);
        Assert.IsType<EthernetMappingEthernet>(wired);
        Assert.Equal(new[] { EthernetMapping.Mode.SHARED, EthernetMapping.Mode.EXCLUSIVE_DELAYED }, wired.Modes);
        Assert.Equal(EthernetMapping.Mode.SHARED, wired.CurrentMode);

        EthernetMappingPhysical wireless = TestSupport.Make(adaptors[1]);
        Assert.IsType<EthernetMappingWireless>(wireless);
        Assert.Equal(new[] { EthernetMapping.Mode.EXCLUSIVE_IMMEDIATE }, wireless.Modes);

        Assert.Equal("Unsupported adaptor type", Assert.Throws<Exception>(() => TestSupport.Make(adaptors[2])).Message);
        // A device node id with no matching WMI adaptor instance makes Make throw.
        Assert.StartsWith("Could not find management object",
            Assert.Throws<Exception>(() => EthernetMappingPhysical.Make("Gone", "{gone}", "gone", "PCI\\GONE")).Message);
    }

    [Fact]
    public void ANewMacAddressReachesTheAdaptor()
    {
        EthernetMappingPhysical wired = TestSupport.Make(TestSupport.Adaptors()[0]);
        MacAddress hardware = wired.MacAddress;
        Assert.Equal("08-00-2B-12-34-56", hardware.ToString());
        try
        {
            wired.MacAddress = MacAddress.Parse("08-00-2B-AA-BB-CC");
            Assert.Equal("08-00-2B-AA-BB-CC", wired.MacAddress.ToString());
        }
        finally
        {
            // Restoring in finally keeps a changed registry address from reaching later tests,
            // such as the main form test that expects 08-00-2B-12-34-56.
            wired.MacAddress = hardware;
        }
    }

    /// <summary>
    /// Maps each component bound above the adaptor, by its id, to whether that binding path is
    /// enabled.
    /// </summary>
    private static Dictionary<string, bool> Bindings(EthernetMapping mapping)
    {
        using (NetCfgHelper helper = new NetCfgHelper())
        using (NetCfgComponent adaptor = helper.ComponentByBindName(mapping.BindName))
            return adaptor.EnumBindingPathsAbove().ToDictionary(path => path.Owner.Id, path => path.Enabled);
    }

    [Theory]
    [InlineData(EthernetMapping.Mode.EXCLUSIVE_DELAYED, false)]
    [InlineData(EthernetMapping.Mode.SHARED, true)]
    public void StartSwitchesTheBindingsAndStopPutsThemBack(EthernetMapping.Mode mode, bool isTcpIpKept)
    {
        EthernetMappingPhysical wired = TestSupport.Make(TestSupport.Adaptors()[0]);
        wired.CurrentMode = mode;
        Dictionary<string, bool> before = Bindings(wired);
        // Before Start, TCP/IP is bound and the packet driver is not. Start enables the packet
        // driver and keeps TCP/IP only in shared mode, and Stop must restore the first state
        // exactly.
        Assert.Equal(new Dictionary<string, bool> { { "ms_tcpip", true }, { EthernetMappingPhysical.PacketDriverId, false } }, before);

        wired.Start();
        Assert.Equal(new Dictionary<string, bool> { { "ms_tcpip", isTcpIpKept }, { EthernetMappingPhysical.PacketDriverId, true } },
            Bindings(wired));

        wired.Stop();
        Assert.Equal(before, Bindings(wired));
    }
}
