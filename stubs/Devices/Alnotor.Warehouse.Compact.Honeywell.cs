// Stand-in for the Honeywell scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;
using Alnotor.Compact.Core;

namespace Alnotor.Warehouse.Compact.Honeywell
{
  public class HoneywellMobileComputer : MobileComputer;
  public class HoneywellCK65MobileComputer(Context context) : KeypadMobileComputer;
  public class HoneywellCT40MobileComputer(Context context) : MobileComputer;
  public class HoneywellCT60MobileComputer(Context context) : MobileComputer;
  public class HoneywellEDA51KMobileComputer(Context context) : MobileComputer;

  public class HoneywellDataCollectionMobileComputer(Context context, bool keypad) : MobileComputer
  {
    public override bool HasArrows => keypad;
  }
}
