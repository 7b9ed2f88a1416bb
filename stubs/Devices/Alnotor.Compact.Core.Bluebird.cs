// Stand-in for the Bluebird scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.Bluebird
{
  public class EF400MobileComputer(Context context) : MobileComputer;
}
