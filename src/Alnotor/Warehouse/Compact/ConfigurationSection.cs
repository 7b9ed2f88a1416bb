/*
 * Reads and writes one named child element of the settings root, with keys stored as attributes,
 * and locks the shared root on every access. The element is created only on the first write, so
 * reading a missing section leaves the document unchanged.
 */
using System.Xml.Linq;

namespace Alnotor.Warehouse.Compact
{
  public class ConfigurationSection
  {
    private readonly XElement _root;
    private readonly string _name;

    internal ConfigurationSection(XElement root, string name)
    {
      _root = root;
      _name = name;
    }

    /// <summary>null, если ключа нет; присвоение null удаляет ключ.</summary>
    public string this[string key]
    {
      get
      {
        lock (_root)
          return (string)_root.Element(_name)?.Attribute(key);
      }
      set
      {
        lock (_root)
        {
          var e = _root.Element(_name);
          if (e == null)
            _root.Add(e = new XElement(_name));
          e.SetAttributeValue(key, value);
        }
      }
    }

    public bool GetBoolean(string key, bool defaultValue = false)
    {
      // bool.TryParse ignores case, so "True" gives true, while "1", "yes" or a missing key give
      // defaultValue.
      return bool.TryParse(this[key], out bool b) ? b : defaultValue;
    }
  }
}
