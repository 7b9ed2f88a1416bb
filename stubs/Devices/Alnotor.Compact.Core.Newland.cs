// Stand-in for the Newland scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.Newland
{
  public class NQ1000MobileComputer : PriceCheckerMobileComputer;
  public class Nq700MobileComputer(Context context) : PriceCheckerMobileComputer;
  public class Nq300MobileComputer(Context context) : PriceCheckerMobileComputer;
  public class NFT10MobileComputer(Context context) : MobileComputer;
  public class N7MobileComputer(Context context) : MobileComputer;
}

namespace Alnotor.Warehouse.Compact.Newland
{
}
