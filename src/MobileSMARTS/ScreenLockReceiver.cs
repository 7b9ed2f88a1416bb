/*
 * Turns the current owner form's scanner off when the screen goes off. When the screen comes on,
 * it turns the scanner back on only if it was on before.
 */
using Android.Content;
using Alnotor.CompactForms;

namespace MobileSMARTS
{
  /// <summary>Выключает сканер, пока экран погашен.</summary>
  public class ScreenLockReceiver : BroadcastReceiver
  {
    private bool _scannerWasOn;

    public override void OnReceive(Context context, Intent intent)
    {
      var owner = FormStack.OwnerForm;
      if (intent.Action == Intent.ActionScreenOff)
      {
        _scannerWasOn = owner.IsTurnedOnScanner;
        owner.TurnOffScanner();
      }
      else if (intent.Action == Intent.ActionScreenOn && _scannerWasOn)
        owner.TurnOnScanner();
    }
  }
}
