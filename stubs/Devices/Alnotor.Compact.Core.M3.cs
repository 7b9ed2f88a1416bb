// Stand-in for the M3 Mobile scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.M3
{
  public class M3MobileComputer(Context context) : MobileComputer;
  public class M3us20wMobileComputer(Context context) : MobileComputer;
}
