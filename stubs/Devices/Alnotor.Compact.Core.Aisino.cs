// Stand-in for the Aisino (Vanstone) scanner SDK: device traits only.
namespace Alnotor.Compact.Core.Aisino
{
  public class AisinoMobileComputer : AndroidMobileComputer;
}
