/*
 * A horizontal bar of three text items for exchange progress, RFID level and scanner state, all
 * hidden at first. The most recently constructed bar becomes Current for other code to update.
 * Every setter goes through SetItem, which changes text and visibility through
 * FormStack.InvokeIfNeeded. An item is visible only when its own state asks for it and
 * MainApp.ShowBottomPanel is true.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Alnotor.CompactForms;

namespace Alnotor.Warehouse.Compact.Controls
{
  /// <summary>Нижняя панель: ход обмена, уровень RFID, Bluetooth-сканер (пустая, если панель отключена).</summary>
  public class BottomBar : LinearLayout
  {
    private readonly TextView _exchange, _rfid, _scanner;

    public static BottomBar Current { get; private set; }

    public BottomBar(Context context) : base(context)
    {
      Orientation = Orientation.Horizontal;
      _exchange = AddItem(context);
      _rfid = AddItem(context);
      _scanner = AddItem(context);
      Current = this;
    }

    private TextView AddItem(Context context)
    {
      var view = new TextView(context) { Visibility = ViewStates.Gone };
      AddView(view);
      return view;
    }

    public void SetScannerStatus(bool bluetooth)
    {
      SetItem(_scanner, bluetooth, LR.Get("BT-сканер"));
    }

    public void SetExchangeProgress(int? percent)
    {
      // Example: 40 shows text ending in "40%"; null hides the item.
      SetItem(_exchange, percent != null, LR.Get("Обмен: ") + percent + "%");
    }

    public void ShowRfidPicture(int level)
    {
      SetItem(_rfid, true, "RFID: " + level);
    }

    public void HideRfidPicture()
    {
      SetItem(_rfid, false, "");
    }

    private static void SetItem(TextView view, bool visible, string text)
    {
      FormStack.InvokeIfNeeded(() =>
      {
        view.Text = text;
        // ShowBottomPanel is read on each update, so changing it affects an item only at that
        // item's next update.
        view.Visibility = visible && MainApp.ShowBottomPanel ? ViewStates.Visible : ViewStates.Gone;
      }, false);
    }
  }
}
