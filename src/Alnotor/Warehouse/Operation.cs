using System.Collections.Generic;

namespace Alnotor.Warehouse
{
  /// <summary>A configured handler: a named list of actions.</summary>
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
