// Stand-in for the Chainway scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.Chainway
{
  public class ChainwayMobileComputer(Context context) : KeypadMobileComputer;
  public class ChainwayC4050MobileComputer(Context context) : KeypadMobileComputer;
  public class ChainwayC6000MobileComputer(Context context) : KeypadMobileComputer;
  public class ChainwayC71MobileComputer(Context context) : MobileComputer;
  public class ChainwayC72MobileComputer(Context context) : MobileComputer;

  public class ChainwayC60MobileComputer(Context context, bool keypad) : MobileComputer
  {
    public override bool HasArrows => keypad;
  }
}
