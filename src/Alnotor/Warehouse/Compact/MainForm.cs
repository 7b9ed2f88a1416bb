/*
 * Runs the main menu. OnLoad puts one navigation entry per document type into the menu; each entry
 * creates a new document and opens it. OnLoad then either reopens the document whose id was left
 * in the session, which happens only when QuickRun is set, or builds the menu. Open replaces the
 * active action session and rebuilds. Build shows either the open document with a close button, or
 * the user, the warehouse, the menu items and the exit buttons. Closing the form drops the session
 * and empties the menu.
 */
using System.Linq;
using Alnotor.CompactForms;
using Alnotor.CompactForms.ActionBar;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Главное меню: пользователь, склад, типы документов, выход из пользователя, смена базы, выход.</summary>
  public class MainForm : Form
  {
    protected override void OnLoad()
    {
      Text = LR.Get("Главное меню");
      NavigationMenuManager.SetMainMenu(DocumentStorage.Descriptions.Select(type => (type.Name, (System.Action)(() => Open(DocumentStorage.Create(type))))));
      var id = FormStack.Session.GetString("OpenedDocumentId");
      // The id is cleared as soon as it is read, so a stored id is tried at most once, whether or
      // not it gets opened.
      FormStack.Session["OpenedDocumentId"] = null;
      // If QuickRun is on but the id's file no longer exists, Load returns null and Open(null)
      // just builds the plain menu.
      if (FormStack.Session.GetBoolean("QuickRun", false) && !string.IsNullOrEmpty(id))
        Open(DocumentStorage.Load(id));
      else
        Build();
    }

    private void Open(Document document)
    {
      // A null document clears the session, which is how "close document" returns to the menu.
      ActionSession.ActiveSession = document == null ? null : new ActionSession(View, document);
      Build();
    }

    private void Build()
    {
      View.RemoveAllViews();
      var document = ActionSession.ActiveSession?.Document;
      if (document != null)
      {
        AddText(LR.Get("Документ: ") + document.DocumentTypeName + " " + document.Id);
        AddButton(LR.Get("Закрыть документ"), () => Open(null));
        return;
      }
      AddText(LR.Get("Пользователь: ") + MainApp.CurrentUser.Name);
      AddText(LR.Get("Склад: ") + MainApp.CurrentWarehouse.Name);
      foreach (var item in NavigationMenuManager.MainMenu)
        AddListItem(item.Text, item.Click);
      AddButton(LR.Get("Выйти из пользователя"), Close);
      AddButton(LR.Get("Сменить базу"), () =>
      {
        FormStack.Session["ChangeApp"] = true;
        Close();
      });
      AddButton(LR.Get("Выход"), () =>
      {
        FormStack.Session["EndApp"] = true;
        MainApp.ReplyToCaller();
        Close();
      });
    }

    protected override void OnBack()
    {
      FormStack.Show(typeof(ExitAppForm));
    }

    protected override void OnClosed()
    {
      ActionSession.ActiveSession = null;
      NavigationMenuManager.SetMainMenu(Enumerable.Empty<(string, System.Action)>());
    }
  }
}
