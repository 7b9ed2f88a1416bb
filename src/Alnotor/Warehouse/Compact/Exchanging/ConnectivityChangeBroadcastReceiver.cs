using Android.Content;

namespace Alnotor.Warehouse.Compact.Exchanging
{
  /// <summary>The network is back: bring the open base up to date.</summary>
  public class ConnectivityChangeBroadcastReceiver : BroadcastReceiver
  {
    public override void OnReceive(Context context, Intent intent)
    {
      MainExchangerSingleton.Current.Exchange();
    }
  }
}
