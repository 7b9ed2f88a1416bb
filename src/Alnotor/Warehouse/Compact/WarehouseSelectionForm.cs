/*
 * Lists the current user's warehouses by name; picking one makes it the current warehouse and
 * closes the form. Ids that match no configured warehouse are skipped without notice.
 */
using Alnotor.CompactForms;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Выбор склада текущего пользователя.</summary>
  public class WarehouseSelectionForm : Form
  {
    protected override void OnLoad()
    {
      Text = LR.Get("Выбор склада");
      foreach (var id in MainApp.CurrentUser.WarehouseIds)
      {
        var warehouse = Environment.Warehouses.FindById(id);
        if (warehouse != null)
          AddListItem(warehouse.Name, () =>
          {
            MainApp.CurrentWarehouse = warehouse;
            Close();
          });
      }
    }
  }
}
