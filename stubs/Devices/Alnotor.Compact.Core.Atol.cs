// Stand-in for the Atol kiosk scanner SDK: device traits only.
using Android.Content;

namespace Alnotor.Compact.Core.Atol
{
  public class AtolKioskMobileComputer(Context context) : PriceCheckerMobileComputer;
}
