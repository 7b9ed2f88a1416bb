// Stand-in for the Urovo scanner SDK: device traits only.
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.Urovo
{
  public class UrovoMobileComputer : MobileComputer;
  public class UrovoP8100MobileComputer : MobileComputer;
  public class UrovoUBXSQ46MobileComputer : MobileComputer;

  public class Urovo9000MobileComputer : KeypadMobileComputer
  {
    public override bool? PreferredBottomPanelHidden => true;
  }
}

namespace Alnotor.Compact.Core.Urovo.i6200s
{
}
