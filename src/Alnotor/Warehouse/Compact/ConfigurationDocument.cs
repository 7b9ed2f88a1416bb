/*
 * Keeps the settings XML in memory and starts from an empty Settings root when the file is absent.
 * Sections are live views over that root; SaveDocument writes the whole tree back and creates the
 * folder first.
 */
using System.IO;
using System.Xml.Linq;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Файл настроек клиента: секции — элементы корня, ключи — их атрибуты.</summary>
  public class ConfigurationDocument
  {
    private readonly XElement _root;

    public string FileName { get; }

    public ConfigurationDocument(string fileName)
    {
      FileName = fileName;
      _root = File.Exists(fileName) ? XElement.Load(fileName) : new XElement("Settings");
    }

    /// <summary>Никогда не null: отсутствующая секция читается как пустая.</summary>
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
      // Locks the same root object that ConfigurationSection locks, so a save never runs while a
      // key is being read or set.
      lock (_root)
        _root.Save(FileName);
    }
  }
}
