/*
 * Keeps an on/off flag for camera scanning and shows a text overlay on the owner form's decor view
 * as the preview. IsShowing is true exactly while that overlay is attached.
 */
using Android.Widget;
using Alnotor.CompactForms;

namespace Alnotor.Warehouse.Compact.Camera
{
  /// <summary>Камера телефона как сканер штрихкодов.</summary>
  public class Device
  {
    private TextView _preview;

    public static Device Current { get; internal set; }

    public bool IsShowing
    {
      get { return _preview != null; }
    }

    public bool IsTurnedOn { get; private set; }

    public void TurnOn()
    {
      IsTurnedOn = true;
    }

    public void TurnOff()
    {
      IsTurnedOn = false;
    }

    /// <summary>Показывает окно камеры поверх формы.</summary>
    public void ShowCameraPreviewUI(bool animated)
    {
      // A second show call does nothing while the overlay exists, so no duplicate view is added.
      if (_preview != null)
        return;
      _preview = new TextView(FormStack.OwnerForm) { Text = LR.Get("Камера: наведите на штрихкод") };
      FormStack.OwnerForm.Window.DecorView.AddView(_preview);
    }

    public void HideCameraPreviewUI()
    {
      if (_preview == null)
        return;
      // The reference is dropped only after removal, so IsShowing turns false once the view is
      // gone.
      FormStack.OwnerForm.Window.DecorView.RemoveView(_preview);
      _preview = null;
    }
  }
}
