/*
 * Tells the user a base failed to open, showing MainApp.LastError or an empty line when it is
 * null, and closes on OK.
 */
using Alnotor.CompactForms;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Сообщает, что база не открылась, и почему.</summary>
  public class ShowErrorForm : Form
  {
    protected override void OnLoad()
    {
      Text = LR.Get("Ошибка");
      AddText(LR.Get("Не удалось открыть базу."));
      AddText(MainApp.LastError ?? "");
      AddButton(LR.Get("OK"), Close);
    }
  }
}
