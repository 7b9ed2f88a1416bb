// Stand-in for the AzurPOS scanner SDK: device traits only.
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.AzurPOS
{
  public class AzurPosMobileComputer : MobileComputer;
}
