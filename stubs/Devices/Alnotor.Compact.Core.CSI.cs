// Stand-in for the CSI scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.CSI
{
  public class CSIMobileOneComputer(Context context) : MobileComputer;
}
