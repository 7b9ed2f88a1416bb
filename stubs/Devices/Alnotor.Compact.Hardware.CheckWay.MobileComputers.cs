// Stand-in for the CheckWay price checker SDK: device traits only.
using Android.Content;
using Alnotor.Compact.Core;

namespace Alnotor.Compact.Hardware.CheckWay.MobileComputers
{
  public class CheckWayID1101MobileComputer(Context context) : PriceCheckerMobileComputer;
}
