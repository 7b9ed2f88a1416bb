/*
 * Wraps a Document XML element. Id and DocumentTypeName read and write its attributes directly,
 * and setting null removes the attribute. DocumentType looks up the type by name in
 * DocumentStorage.Descriptions and gives null when none matches.
 */
using System.Xml.Linq;

namespace Alnotor.Warehouse
{
  /// <summary>Документ: &lt;Document Id="…" DocumentTypeName="…"&gt;…&lt;/Document&gt;.</summary>
  public class Document
  {
    internal XElement Xml { get; }

    public Document(XElement xml)
    {
      Xml = xml;
    }

    public string Id
    {
      get { return (string)Xml.Attribute("Id"); }
      set { Xml.SetAttributeValue("Id", value); }
    }

    public string DocumentTypeName
    {
      get { return (string)Xml.Attribute("DocumentTypeName"); }
      set { Xml.SetAttributeValue("DocumentTypeName", value); }
    }

    public DocumentType DocumentType
    {
      get { return DocumentStorage.Descriptions.Find(t => t.Name == DocumentTypeName); }
    }

    public override string ToString()
    {
      return Xml.ToString();
    }
  }
}
