// Stand-in for the Zebra (Motorola) scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.Zebra
{
  public class ZebraMobileComputer(Context context) : MobileComputer;
  public class ZebraDataWedgeMobileComputer(Context context, bool dataWedge) : MobileComputer;
  public class MotorolaMobileComputer : MobileComputer;
  public class EC30MobileComputer(Context context) : MobileComputer;
  public class TC20MobileComputer(Context context) : MobileComputer;
  public class TC21MobileComputer(Context context) : MobileComputer;
  public class TC25MobileComputer(Context context) : MobileComputer;
  public class TC52MobileComputer(Context context) : MobileComputer;
  public class TC55MobileComputer(Context context) : MobileComputer;
  public class TC56MobileComputer(Context context) : MobileComputer;
  public class TC75MobileComputer(Context context) : MobileComputer;
  public class TC8000MobileComputer(Context context) : MobileComputer;
  public class MC2200MobileComputer(Context context) : KeypadMobileComputer;
  public class MC32N0MobileComputer(Context context) : KeypadMobileComputer;
  public class MC33MobileComputer(Context context) : KeypadMobileComputer;
  public class MC93MobileComputer(Context context) : KeypadMobileComputer;

  public class WT6000MobileComputer : MobileComputer
  {
    public override bool? PreferredActionBarHidden => true;
    public override bool? PreferredBottomPanelHidden => true;
  }
}
