/*
 * Asks whether to quit. Yes sets Session["EndApp"], replies to a launching app if one expects it,
 * closes this form and then whatever form is active beneath it; No only closes.
 */
using Alnotor.CompactForms;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Подтверждение выхода из программы.</summary>
  public class ExitAppForm : Form
  {
    protected override void OnLoad()
    {
      Text = LR.Get("Выход");
      AddText(LR.Get("Выйти из программы?"));
      AddButton(LR.Get("Да"), () =>
      {
        FormStack.Session["EndApp"] = true;
        MainApp.ReplyToCaller();
        Close();
        FormStack.ActiveForm?.Close();
      });
      AddButton(LR.Get("Нет"), Close);
    }
  }
}
