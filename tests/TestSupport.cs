using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using PAlpha;
using Xunit;

// The windows and the log file of one test process are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PAlpha.Tests;

internal static class TestSupport
{
    /// <summary>
    /// The settings XML a part writes, without the declaration.
    /// </summary>
    public static string Settings(IConfig part)
    {
        StringWriter text = new StringWriter();
        using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            part.SaveConfig(writer);
        return text.ToString();
    }

    public static void Load(IConfig part, string settings)
    {
        using (XmlReader reader = XmlReader.Create(new StringReader(settings)))
            part.LoadConfig(reader);
    }

    /// <summary>
    /// The lines a part writes to the emulator configuration.
    /// </summary>
    public static string[] EmulatorLines(IConfig part)
    {
        MemoryStream stream = new MemoryStream();
        using (StreamWriter writer = new StreamWriter(stream))
            part.SaveEmulatorConfig(writer);
        return new StreamReader(new MemoryStream(stream.ToArray())).ReadToEnd()
            .Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The stand-in machine's network adaptors, as the program enumerates them.
    /// </summary>
    public static List<NetCfgComponent> Adaptors()
    {
        using (NetCfgHelper helper = new NetCfgHelper())
            return helper.EnumComponents(GUID_DEVCLASS.NET).ToList();
    }

    public static EthernetMappingPhysical Make(NetCfgComponent adaptor)
    {
        return EthernetMappingPhysical.Make(adaptor.DisplayName, adaptor.BindName, adaptor.Id, adaptor.PnpDevNodeId);
    }

    /// <summary>
    /// A Logger keeps its file open until it is finalized, and another Logger cannot open it before.
    /// </summary>
    public static void FinalizeLoggers()
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}
