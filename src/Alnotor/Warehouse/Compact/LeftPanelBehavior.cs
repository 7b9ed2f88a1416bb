namespace Alnotor.Warehouse.Compact
{
  /// <summary>Значения настройки leftPanelbehavior.</summary>
  public enum LeftPanelBehavior
  {
    Show = 0,
    Hide = 1,
    AsInConfig = 2
  }
}
