/*
 * A document-type record; types marked Demo are dropped by UserGroup.GetDocumentTypes(true).
 */
namespace Alnotor.Warehouse
{
  public class DocumentType
  {
    public string Name { get; set; }
    public bool Demo { get; set; }
    public bool Virtual { get; set; }
  }
}
