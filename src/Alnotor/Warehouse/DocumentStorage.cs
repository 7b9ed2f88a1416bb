using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Alnotor.Warehouse.Compact;

namespace Alnotor.Warehouse
{
  /// <summary>Document types of the user's group and documents in &lt;DocumentsPath&gt;/&lt;Id&gt;.xml of the open base.</summary>
  public static class DocumentStorage
  {
    public static List<DocumentType> Descriptions { get; private set; } = new List<DocumentType>();

    public static void UpdateDescriptions(List<DocumentType> documentTypes)
    {
      if (documentTypes.Exists(t => string.IsNullOrEmpty(t.Name)))
        throw new InvalidDataException(LR.Get("Тип документа без имени."));
      Descriptions = documentTypes;
    }

    public static Document Create(DocumentType type)
    {
      return new Document(new XElement("Document")) { Id = Guid.NewGuid().ToString(), DocumentTypeName = type.Name };
    }

    /// <summary>The saved document, or null when there is none.</summary>
    public static Document Load(string id)
    {
      string file = FileOf(id);
      return File.Exists(file) ? new Document(XElement.Load(file)) : null;
    }

    public static void Persist(Document doc)
    {
      Directory.CreateDirectory(MainApp.CurrentApp.GetDocumentsPath());
      doc.Xml.Save(FileOf(doc.Id));
    }

    private static string FileOf(string id)
    {
      return Path.Combine(MainApp.CurrentApp.GetDocumentsPath(), id + ".xml");
    }
  }
}
