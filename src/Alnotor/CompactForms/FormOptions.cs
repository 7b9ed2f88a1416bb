using Android.Views;

namespace Alnotor.CompactForms
{
  /// <summary>Параметры форм: режим киоска и клавиши устройства, работающие как Enter и Escape.</summary>
  public static class FormOptions
  {
    public static bool Kiosk { get; set; }

    public static Keycode EnterKey { get; set; } = Keycode.Enter;

    public static Keycode EscapeKey { get; set; } = Keycode.Escape;
  }
}
