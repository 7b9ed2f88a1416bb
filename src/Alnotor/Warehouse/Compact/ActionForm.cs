/*
 * Runs the actions of the Operation in Session["editedDocument"] in order, with _next as the index
 * of the next action. Non-interactive actions set session entries and the loop goes on. A Message
 * shows its text and waits: OK calls RunNext again, which continues from _next, and Cancel aborts.
 * Abort, Cancel or Back set IsAborted and close. When the list is exhausted the form closes
 * normally.
 */
using Android.OS;
using Alnotor.CompactForms;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Выполняет по порядку действия операции из Session["editedDocument"]; сообщение ждёт ответа пользователя.</summary>
  public class ActionForm : Form
  {
    private Operation _operation;
    private int _next;

    public bool IsAborted { get; private set; }

    protected override void OnLoad()
    {
      _operation = FormStack.Session["editedDocument"] as Operation;
      // Posting runs the first pass later on this thread's message loop, not inside OnLoad itself.
      new Handler().Post(RunNext);
    }

    private void RunNext()
    {
      var session = FormStack.Session;
      // Clears the previous message's text and buttons before the next action is shown.
      View.RemoveAllViews();
      while (_next < _operation.Actions.Count)
      {
        // _next advances before the action is handled, so OK on a message resumes with the action
        // after it. Unknown types match no case and are skipped.
        var action = _operation.Actions[_next++];
        switch (action.Type)
        {
          case "Message":
            AddText(action.Text);
            AddButton(LR.Get("OK"), RunNext);
            AddButton(LR.Get("Отмена"), Abort);
            return;
          case "EndApp":
            session["EndApp"] = true;
            break;
          case "ChangeApp":
            session["forceSelectAppId"] = action.AppId;
            session["ChangeApp"] = true;
            session["EndApp"] = true;
            break;
          case "SetUser":
            session["currentUser"] = Environment.Users.FindById(action.UserId);
            break;
          case "BackFinish":
            session["BackFinish"] = true;
            break;
          case "Abort":
            Abort();
            return;
        }
      }
      Close();
    }

    private void Abort()
    {
      IsAborted = true;
      Close();
    }

    protected override void OnBack()
    {
      Abort();
    }
  }
}
