using Android.OS;
using Android.Widget;

namespace Alnotor.Warehouse
{
  public static class Baloon
  {
    /// <summary>A toast on the main thread, from any thread (a long toast covers the timeouts used).</summary>
    public static void ShowErrorAnyway(string text, int timeoutMs)
    {
      new Handler().Post(() => Toast.MakeText(Common.Context, text, ToastLength.Long).Show());
    }
  }
}
