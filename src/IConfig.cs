using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PAlpha
{
    /// <summary>
    /// A part of the configuration: it saves and loads its own element of the configuration
    /// file, writes its lines of the emulator script and checks its settings.
    /// </summary>
    public interface IConfig
    {
        void LoadConfig(XmlReader reader);
        void SaveConfig(XmlWriter writer);
        void SaveEmulatorConfig(StreamWriter w);
        void Check(List<string> errors);
    }
}
