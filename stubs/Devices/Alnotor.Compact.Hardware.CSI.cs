// Stand-in for the CSI Z83 price checker SDK: device traits only.
using Alnotor.Compact.Core;

namespace Alnotor.Compact.Hardware.CSI
{
  public class Z83MobileComputer : PriceCheckerMobileComputer;
}
