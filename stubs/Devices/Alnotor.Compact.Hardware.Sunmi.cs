// Stand-in for the Sunmi SDK: device traits only.
using Alnotor.Compact.Core;

namespace Alnotor.Compact.Hardware.Sunmi
{
  public class SunmiM2MaxMobileComputer : AndroidMobileComputer;
}
