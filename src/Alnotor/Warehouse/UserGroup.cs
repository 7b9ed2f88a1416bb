/*
 * A user group's document types. GetDocumentTypes(true) drops Demo types, false keeps all, and
 * each call returns a new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Alnotor.Warehouse
{
  public class UserGroup
  {
    public string Id { get; set; }
    /// <summary>Операция, выполняемая после входа пользователя группы.</summary>
    public string OnStartHandlerName { get; set; }
    public List<DocumentType> DocumentTypes { get; } = new List<DocumentType>();

    public List<DocumentType> GetDocumentTypes(bool hideDemo)
    {
      return DocumentTypes.Where(t => !hideDemo || !t.Demo).ToList();
    }
  }
}
