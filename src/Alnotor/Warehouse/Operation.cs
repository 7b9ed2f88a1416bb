/*
 * A named list of actions. OperationList.FindByName returns the first operation whose name matches
 * exactly and case-sensitively, or null.
 */
using System.Collections.Generic;

namespace Alnotor.Warehouse
{
  /// <summary>Настроенный обработчик: именованный список действий.</summary>
  public class Operation
  {
    public string Name { get; set; }
    public List<Action> Actions { get; } = new List<Action>();
    public object ParentActivity { get; set; }
  }

  public class OperationList : List<Operation>
  {
    public Operation FindByName(string name)
    {
      return Find(o => o.Name == name);
    }
  }
}
