/*
 * Maps objects to flat XML elements. The element name is the type's short name, and each attribute
 * is a public property with a setter. Deserialize looks the type up among this assembly's exported
 * types in namespaces starting with "Alnotor", creates it with a parameterless constructor, and
 * sets the properties named by attributes from invariant-culture text. Attributes with no matching
 * settable property are ignored.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Alnotor.DataExchanging
{
  /// <summary>Имя элемента — открытый тип Alnotor.* этой сборки, атрибуты — его изменяемые свойства.</summary>
  public static class Serializer
  {
    public static object Deserialize(string text)
    {
      return Deserialize(XElement.Parse(text));
    }

    public static object Deserialize(XElement element)
    {
      string name = element.Name.LocalName;
      // Matching is by short name only, so when two Alnotor namespaces hold a type of that name
      // the first found is used.
      Type type = typeof(Serializer).Assembly.GetExportedTypes()
        .FirstOrDefault(t => t.Name == name && t.Namespace != null && t.Namespace.StartsWith("Alnotor"));
      if (type == null)
        throw new FormatException("Unknown element " + name);
      // The type needs a public parameterless constructor, since Activator gets no arguments.
      object obj = Activator.CreateInstance(type);
      foreach (var a in element.Attributes())
      {
        // The lookup is case-sensitive, so an attribute "id" does not set a property Id.
        var p = type.GetProperty(a.Name.LocalName);
        if (p != null && p.GetSetMethod() != null)
          p.SetValue(obj, Convert(a.Value, p.PropertyType));
      }
      return obj;
    }

    public static XElement Serialize(object obj)
    {
      var element = new XElement(obj.GetType().Name);
      foreach (var p in obj.GetType().GetProperties())
      {
        if (p.GetSetMethod() != null)
          element.SetAttributeValue(p.Name, p.GetValue(obj));
      }
      return element;
    }

    private static object Convert(string s, Type t)
    {
      // The invariant culture makes numbers and dates read the same on any device locale, for
      // example "1.5" as one and a half.
      return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }
  }
}
