namespace Alnotor.Warehouse.Compact
{
  /// <summary>Связь с удалённой панелью отладки при включённом android/debug; такой панели здесь нет, поэтому она не подключается.</summary>
  public class DebuggerConnection
  {
    public bool IsPanelConnected
    {
      get { return false; }
    }

    public void Dispose()
    {
    }
  }
}
