/*
 * A warehouse id and name; WarehouseList.FindById returns the first exact id match or null.
 */
using System.Collections.Generic;

namespace Alnotor.Warehouse
{
  public class Warehouse
  {
    public string Id { get; set; }
    public string Name { get; set; }
  }

  public class WarehouseList : List<Warehouse>
  {
    public Warehouse FindById(string id)
    {
      return Find(w => w.Id == id);
    }
  }
}
