/*
 * A user loaded from configuration, with a password check and a lookup of the user's warehouses.
 */
using System;
using System.Collections.Generic;

namespace Alnotor.Warehouse
{
  public class User
  {
    public string Id { get; set; }
    public string Name { get; set; }
    /// <summary>MD5 пароля (hex) или пусто.</summary>
    public string Password { get; set; }
    public string Barcode { get; set; }
    public string GroupId { get; set; }
    public List<string> WarehouseIds { get; } = new List<string>();

    public Warehouse GetWarehouse(int index)
    {
      // An index past WarehouseIds throws ArgumentOutOfRangeException; an id that matches no
      // warehouse gives null.
      return Environment.Warehouses.FindById(WarehouseIds[index]);
    }

    public bool CheckPassword(string password)
    {
      // An empty Password, or the hash of an empty string, accepts any input. Otherwise the MD5 of
      // the input, with null taken as "", must equal Password ignoring case.
      return string.IsNullOrEmpty(Password) || MD5.IsMD5FromEmptyString(Password)
        || string.Equals(MD5.Get(password ?? ""), Password, StringComparison.OrdinalIgnoreCase);
    }
  }

  public class UserList : List<User>
  {
    public User FindById(string id)
    {
      return Find(u => u.Id == id);
    }
  }
}
