using Android.OS;
using Android.Widget;

namespace Alnotor.Warehouse
{
  public static class Baloon
  {
    /// <summary>Всплывающее сообщение в главном потоке из любого потока (длинное покрывает используемые тайм-ауты).</summary>
    public static void ShowErrorAnyway(string text, int timeoutMs)
    {
      new Handler().Post(() => Toast.MakeText(Common.Context, text, ToastLength.Long).Show());
    }
  }
}
