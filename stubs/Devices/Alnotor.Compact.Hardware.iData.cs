// Stand-in for the iData scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Hardware.iData
{
  public class iData25MobileComputer(Context context) : MobileComputer;
}
