using System.IO;
using System.Xml.Linq;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Client settings file: sections are elements of the root, keys their attributes.</summary>
  public class ConfigurationDocument
  {
    private readonly XElement _root;

    public string FileName { get; }

    public ConfigurationDocument(string fileName)
    {
      FileName = fileName;
      _root = File.Exists(fileName) ? XElement.Load(fileName) : new XElement("Settings");
    }

    /// <summary>Never null: a missing section reads as empty.</summary>
    public ConfigurationSection this[string section]
    {
      get { return new ConfigurationSection(_root, section); }
    }

    public ConfigurationSection AppSettings
    {
      get { return this["AppSettings"]; }
    }

    public void SaveDocument()
    {
      Directory.CreateDirectory(Path.GetDirectoryName(FileName));
      lock (_root)
        _root.Save(FileName);
    }
  }
}
