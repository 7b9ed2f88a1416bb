// Stand-in for the Zebra EMDK (CC600 kiosk) SDK: device traits only.
using Android.Content;
using Alnotor.Compact.Core;

namespace Alnotor.Compact.Hardware.EmdkX.CC600
{
  public class CC600MobileComputer(Context context) : PriceCheckerMobileComputer;
}
