/*
 * Device class for ordinary phones, where the camera does the scanning. The shared camera object
 * in Device.Current is created at most once, and only when camera permission is granted.
 * GlobalCameraClick toggles it between on with the preview shown and hidden and off. A read closes
 * an open preview before the usual scan events are raised.
 */
using Android;
using Android.Content.PM;
using Android.Support.V4.Content;
using Alnotor.Barcoding.Hardware;
using Alnotor.Warehouse.Compact.Camera;

namespace Alnotor.Compact.Core
{
  /// <summary>Обычный телефон: сканер — камера.</summary>
  public class AndroidMobileComputer : MobileComputer
  {
    public override bool IsHardwareScanner
    {
      get { return false; }
    }

    public static AndroidMobileComputer CreateAndroidMobile()
    {
      return new AndroidMobileComputer();
    }

    public static void InitGlobalCameraScanner()
    {
      // An existing Device.Current is kept. Without camera permission nothing is created, Current
      // stays null, and both the camera button and OnRead skip their camera steps.
      if (Device.Current == null && ContextCompat.CheckSelfPermission(Common.Context, Manifest.Permission.Camera) == Permission.Granted)
        Device.Current = new Device();
    }

    /// <summary>Кнопка камеры: включает камеру и показывает её окно, повторно — закрывает.</summary>
    public static void GlobalCameraClick()
    {
      var camera = Device.Current;
      if (camera == null)
        return;
      if (camera.IsShowing)
      {
        camera.HideCameraPreviewUI();
        camera.TurnOff();
      }
      else
      {
        camera.TurnOn();
        camera.ShowCameraPreviewUI(true);
      }
    }

    protected override void OnRead(string barcodeData)
    {
      var camera = Device.Current;
      if (camera != null && camera.IsShowing)
      {
        camera.HideCameraPreviewUI();
        camera.TurnOff();
      }
      // The preview is closed before the events are raised, so scan handlers run after the camera
      // has been turned off.
      base.OnRead(barcodeData);
    }
  }
}
