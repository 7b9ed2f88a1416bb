// Stand-in for the Urovo V5100 scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core.UrovoV5100
{
  public class UrovoV5100MobileComputer(Context context) : MobileComputer;
}
