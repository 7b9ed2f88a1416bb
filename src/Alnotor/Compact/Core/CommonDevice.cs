using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core
{
  /// <summary>Устройство, на котором работает приложение.</summary>
  public static class CommonDevice
  {
    public static MobileComputer Current { get; set; }

    /// <summary>Освобождает сканер; само устройство остаётся (для ExitLockMode).</summary>
    public static void DisposeAll()
    {
      Current?.Dispose();
    }
  }
}
