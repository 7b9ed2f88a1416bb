/*
 * Loads the open base's Configuration.xml into static lists: warehouses, users, user groups with
 * their document types, and operations. It also reads the ForceAuth flag and the names of the
 * start, login and exit handlers. Load fills every list in locals and assigns them only after
 * parsing is done. A parse error therefore leaves the previous configuration in place. The handler
 * properties resolve the stored name against Operations on each read, giving null when no
 * operation matches. Clear resets everything to empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Alnotor.Warehouse
{
  /// <summary>Конфигурация открытой базы (&lt;ConfigurationPath&gt;/Configuration.xml).</summary>
  public static class Environment
  {
    private static string _onStart, _onLogin, _onExit;

    public static WarehouseList Warehouses { get; private set; } = new WarehouseList();
    public static UserList Users { get; private set; } = new UserList();
    public static OperationList Operations { get; private set; } = new OperationList();
    public static List<UserGroup> UserGroups { get; private set; } = new List<UserGroup>();
    public static bool ForceAuth { get; private set; }

    public static Operation OnStartHandler
    {
      get { return Operations.FindByName(_onStart); }
    }

    public static Operation OnLoginHandler
    {
      get { return Operations.FindByName(_onLogin); }
    }

    public static Operation OnExitHandler
    {
      get { return Operations.FindByName(_onExit); }
    }

    public static void Load(string configurationPath)
    {
      var root = XElement.Load(configurationPath + "/Configuration.xml");
      var warehouses = new WarehouseList();
      warehouses.AddRange(root.Elements("Warehouse").Select(e => new Warehouse { Id = A(e, "Id"), Name = A(e, "Name") }));
      var users = new UserList();
      foreach (var e in root.Elements("User"))
      {
        // A missing Password becomes "", which User.CheckPassword treats as no password at all.
        var u = new User { Id = A(e, "Id"), Name = A(e, "Name"), Password = A(e, "Password") ?? "", Barcode = A(e, "Barcode"), GroupId = A(e, "Group") };
        // For example, Warehouses=" 1, ,2" gives ["1","2"]: entries are trimmed, and the blank one
        // is then dropped.
        u.WarehouseIds.AddRange((A(e, "Warehouses") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        users.Add(u);
      }
      var groups = new List<UserGroup>();
      foreach (var e in root.Elements("UserGroup"))
      {
        var g = new UserGroup { Id = A(e, "Id"), OnStartHandlerName = A(e, "OnStartHandler") };
        g.DocumentTypes.AddRange(e.Elements("DocumentType").Select(d => new DocumentType { Name = A(d, "Name"), Demo = B(d, "Demo"), Virtual = B(d, "Virtual") }));
        groups.Add(g);
      }
      var operations = new OperationList();
      foreach (var e in root.Elements("Operation"))
      {
        var o = new Operation { Name = A(e, "Name") };
        o.Actions.AddRange(e.Elements("Action").Select(a => new Action { Type = A(a, "Type"), Text = A(a, "Text"), UserId = A(a, "User"), AppId = A(a, "App") }));
        operations.Add(o);
      }
      Warehouses = warehouses;
      Users = users;
      UserGroups = groups;
      Operations = operations;
      ForceAuth = B(root, "ForceAuth");
      // Only names are kept here; the handler properties look them up later.
      _onStart = A(root, "OnStartHandler");
      _onLogin = A(root, "OnLoginHandler");
      _onExit = A(root, "OnExitHandler");
    }

    public static void Clear()
    {
      Warehouses = new WarehouseList();
      Users = new UserList();
      UserGroups = new List<UserGroup>();
      Operations = new OperationList();
      ForceAuth = false;
      _onStart = _onLogin = _onExit = null;
    }

    private static string A(XElement e, string name)
    {
      // A missing attribute gives null.
      return (string)e.Attribute(name);
    }

    private static bool B(XElement e, string name)
    {
      // "true" or "1", in any letter case, gives true and a missing attribute gives false; any
      // other text throws FormatException.
      return (bool?)e.Attribute(name) ?? false;
    }
  }
}
