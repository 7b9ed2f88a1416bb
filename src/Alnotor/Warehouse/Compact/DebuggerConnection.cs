namespace Alnotor.Warehouse.Compact
{
  /// <summary>Link to a remote debug panel while android/debug is on; no such panel exists here, so it never connects.</summary>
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
