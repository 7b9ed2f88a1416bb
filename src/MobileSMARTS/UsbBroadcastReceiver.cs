/*
 * On a USB state broadcast with connected=true, reports every file under the app folder,
 * recursively, through MainApp.NotifyFileChanged. A disconnect or a missing folder does nothing.
 */
using System.IO;
using Android.Content;
using Alnotor.Warehouse;
using Alnotor.Warehouse.Compact;

namespace MobileSMARTS
{
  /// <summary>Получает android.hardware.usb.action.USB_STATE: при подключении по USB делает файлы приложения видимыми компьютеру.</summary>
  public class UsbBroadcastReceiver : BroadcastReceiver
  {
    public override void OnReceive(Context context, Intent intent)
    {
      if (!intent.GetBooleanExtra("connected", false) || !Directory.Exists(PathConfiguration.MainPath))
        return;
      foreach (var file in Directory.GetFiles(PathConfiguration.MainPath, "*", SearchOption.AllDirectories))
        MainApp.NotifyFileChanged(file);
    }
  }
}
