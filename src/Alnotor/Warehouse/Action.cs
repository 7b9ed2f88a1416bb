namespace Alnotor.Warehouse
{
  /// <summary>Действие операции. Type: Message (спрашивает OK / Отмена), EndApp, ChangeApp, SetUser, BackFinish, Abort.</summary>
  public class Action
  {
    public string Type { get; set; }
    public string Text { get; set; }
    public string UserId { get; set; }
    /// <summary>ChangeApp: база, открываемая вместо списка.</summary>
    public string AppId { get; set; }

    public bool Interactive
    {
      get { return Type == "Message"; }
    }
  }
}
