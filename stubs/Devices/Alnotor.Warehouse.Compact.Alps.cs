// Stand-in for the Alps WW808 scanner SDK: device traits only.
using Android.Views;
using Alnotor.Compact.Core;

namespace Alnotor.Warehouse.Compact.Alps
{
  public class AlpsMobileComputer : KeypadMobileComputer
  {
    public override int? CustomEnterKeyCode => (int)Keycode.DpadCenter;
    public override int? CustomEscapeKeyCode => (int)Keycode.F1;
  }
}
