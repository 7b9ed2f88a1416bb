// Stand-in for the Hytera scanner SDK: device traits only.
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.Hytera
{
  public class HyteraMobileComputer : MobileComputer;
}
