/*
 * Pads on the left with the first character of paddingChar, so PadLeft("7", 3, "0") gives "007".
 */
namespace Alnotor
{
  /// <summary>Строковые помощники.</summary>
  public static class GO
  {
    public static string PadLeft(string value, int totalWidth, string paddingChar = " ")
    {
      return value.PadLeft(totalWidth, paddingChar[0]);
    }
  }
}
