// Stand-in for the Atol Smart.Lite scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.SmartLite
{
  public class AtolSmartLiteMobileComputer(Context context) : MobileComputer;
}
