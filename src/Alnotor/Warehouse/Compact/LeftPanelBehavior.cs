/*
 * Named codes of the leftPanelbehavior setting, with fixed values 0 and 2.
 */
namespace Alnotor.Warehouse.Compact
{
  /// <summary>Значения настройки leftPanelbehavior.</summary>
  public enum LeftPanelBehavior
  {
    Show = 0,
    AsInConfig = 2
  }
}
