// Stand-in for the CipherLab scanner SDK: device traits only.
using Android.Content;
using Alnotor.Barcoding.Hardware;
using Alnotor.Compact.Core;

namespace Alnotor.Hardware.CipherLab
{
  public class CipherLab9700MobileComputer(Context context) : KeypadMobileComputer;
  public class CipherLabRK25MobileComputer(Context context) : KeypadMobileComputer;
  public class CipherLabRS30MobileComputer(Context context) : MobileComputer;
  public class CipherLabRS50MobileComputer(Context context) : MobileComputer;
}
