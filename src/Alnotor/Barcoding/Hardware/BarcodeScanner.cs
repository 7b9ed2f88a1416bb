/*
 * Receives barcode reads as broadcasts with ScanAction and passes the "data" extra to the callback
 * given at construction, or an empty string when the extra is missing. It registers itself with
 * Common.Context as soon as it is constructed. TurnOn and TurnOff register and unregister it, and
 * IsTurnedOn turns repeated calls into no-ops.
 */
using System;
using Android.Content;

namespace Alnotor.Barcoding.Hardware
{
  /// <summary>Сканер устройства: принимает прочитанные штрихкоды широковещательным сообщением.</summary>
  public class BarcodeScanner : BroadcastReceiver
  {
    public const string ScanAction = "alnotor.intent.action.BARCODE";

    private readonly Action<string> _onRead;

    public BarcodeScanner(Action<string> onRead)
    {
      _onRead = onRead;
      TurnOn();
    }

    public bool IsTurnedOn { get; private set; }

    public void TurnOn()
    {
      if (IsTurnedOn)
        return;
      // Common.Context has to be set before any scanner is constructed, because the constructor
      // calls TurnOn.
      Common.Context.RegisterReceiver(this, new IntentFilter(ScanAction));
      IsTurnedOn = true;
    }

    public void TurnOff()
    {
      if (!IsTurnedOn)
        return;
      Common.Context.UnregisterReceiver(this);
      IsTurnedOn = false;
    }

    public override void OnReceive(Context context, Intent intent)
    {
      _onRead(intent.GetStringExtra("data") ?? "");
    }
  }
}
