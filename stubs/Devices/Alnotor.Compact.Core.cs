// Stand-in for the Rockchip CK100 scanner SDK: device traits only (plus the shared kiosk and keypad traits).
using Android.Content.PM;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core
{
  /// <summary>Price checker kiosk: landscape screen.</summary>
  public abstract class PriceCheckerMobileComputer : MobileComputer
  {
    public override bool IsPriceChecker => true;
    public override ScreenOrientation? PreferredScreenOrientation => ScreenOrientation.Landscape;
  }

  /// <summary>Terminal with a hardware keypad (arrow keys).</summary>
  public abstract class KeypadMobileComputer : MobileComputer
  {
    public override bool HasArrows => true;
  }

  public class CK100MobileComputer : PriceCheckerMobileComputer;
}
