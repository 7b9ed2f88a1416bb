/*
 * Holds the current document types and stores each document as <Id>.xml in the current app's
 * documents folder. Create makes an unsaved document with a fresh GUID id. Persist writes it,
 * creating the folder first, and Load reads it back by id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Alnotor.Warehouse.Compact;

namespace Alnotor.Warehouse
{
  /// <summary>Типы документов группы пользователя и документы открытой базы в &lt;DocumentsPath&gt;/&lt;Id&gt;.xml.</summary>
  public static class DocumentStorage
  {
    public static List<DocumentType> Descriptions { get; private set; } = new List<DocumentType>();

    public static void UpdateDescriptions(List<DocumentType> documentTypes)
    {
      // One type with a null or empty name rejects the whole list, and the old Descriptions stay
      // in place.
      if (documentTypes.Exists(t => string.IsNullOrEmpty(t.Name)))
        throw new InvalidDataException(LR.Get("Тип документа без имени."));
      Descriptions = documentTypes;
    }

    public static Document Create(DocumentType type)
    {
      return new Document(new XElement("Document")) { Id = Guid.NewGuid().ToString(), DocumentTypeName = type.Name };
    }

    /// <summary>Сохранённый документ или null, если его нет.</summary>
    public static Document Load(string id)
    {
      string file = FileOf(id);
      // A missing file gives null; a file that is not well-formed XML makes XElement.Load throw
      // instead.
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
