// Stand-in for the Zebra MC36 scanner SDK: device traits only.
using Android.Content;
using Alnotor.Compact.Core;

namespace Alnotor.Warehouse.Compact.ZebraMC36
{
  public class ZebraMC36MobileComputer(Context context) : KeypadMobileComputer;
}
