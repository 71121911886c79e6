using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PAlpha;

/// <summary>
/// A part of the configuration that saves and loads its settings as XML and writes its lines of
/// the emulator configuration.
/// </summary>
public interface IConfig
{
    void LoadConfig(XmlReader reader);
    void SaveConfig(XmlWriter writer);
    void SaveEmulatorConfig(StreamWriter w);

    /// <summary>
    /// Adds an error to the list for each setting that keeps the emulator configuration from being
    /// saved.
    /// </summary>
    void Check(List<string> errors);
}
