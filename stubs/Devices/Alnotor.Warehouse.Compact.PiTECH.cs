// Stand-in for the PiTECH scanner SDK: device traits only.
using Android.Views;
using Alnotor.Compact.Core;

namespace Alnotor.Warehouse.Compact.PiTECH
{
  public class PiTECHMobileComputer : KeypadMobileComputer
  {
    public override int? CustomEnterKeyCode => (int)Keycode.DpadCenter;
  }
}
