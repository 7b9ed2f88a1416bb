// Stand-in for the Atol Smart.Slim scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Hardware.Atol.SmartSlim
{
  public class AtolSmartSlimMobileComputer(Context context) : MobileComputer;
  public class AtolSmartSlimPlusMobileComputer(Context context) : MobileComputer;
}
