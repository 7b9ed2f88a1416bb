// Stand-in for the Mobilebase DS scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Warehouse.Compact.MobilebaseDS9
{
  public class MobileBaseDS5MobileComputer(Context context) : MobileComputer;

  public class MobileBaseDS9MobileComputer(Context context, bool keypad = true) : MobileComputer
  {
    public override bool HasArrows => keypad;
  }
}
