/*
 * Starts a background exchange on every broadcast it receives; the exchanger itself ignores calls
 * it cannot or need not serve.
 */
using Android.Content;

namespace Alnotor.Warehouse.Compact.Exchanging
{
  /// <summary>Сеть вернулась: обновить открытую базу.</summary>
  public class ConnectivityChangeBroadcastReceiver : BroadcastReceiver
  {
    public override void OnReceive(Context context, Intent intent)
    {
      MainExchangerSingleton.Current.Exchange();
    }
  }
}
