using Alnotor.Barcoding.Hardware;

namespace Alnotor.Compact.Core
{
  /// <summary>Устройство, на котором работает приложение.</summary>
  public static class CommonDevice
  {
    private static MobileComputer _current;

    public static MobileComputer Current
    {
      get { return _current; }
      set
      {
        _current = value;
        if (value != null)
          Log.Write("Device: " + value.GetType().Name);
      }
    }

    /// <summary>Освобождает сканер; само устройство остаётся (для ExitLockMode).</summary>
    public static void DisposeAll()
    {
      Current?.Dispose();
    }
  }
}
