// Stand-in for the Bixolon XQ-840 SDK: device traits only.
using Android.Content;
using Android.OS;

namespace Alnotor.Compact.Core.BixolonXQ840
{
  public class BixolonXQ840MobileComputer(Context context, Looper looper) : AndroidMobileComputer;
}
