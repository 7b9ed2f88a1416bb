/*
 * Lists the bases in Session["avaibleApps"], or those found by SearchEarlyConnectedApps when that
 * entry is absent, and drops those Config filters out. Choosing a base, or pressing Back, clears
 * the list from the session, stores the choice in Session["selectedApp"] (null for Back) and
 * closes.
 */
using System.Linq;
using Alnotor.CompactForms;
using Alnotor.Infrastructure;

namespace Alnotor.Warehouse.Compact.Infrastructure.AppSelection
{
  /// <summary>Выбор базы из известных (Session["avaibleApps"]); выбранная — в Session["selectedApp"].</summary>
  public class AppSelectionForm : Form
  {
    protected override void OnLoad()
    {
      Text = LR.Get("Выбор базы");
      var apps = (FormStack.Session["avaibleApps"] as AppInstanceInfoList ?? AppInstanceInfo.SearchEarlyConnectedApps(true))
        .Where(a => !Config.Config.Instance.IsAppFiltered(a)).ToList();
      if (apps.Count == 0)
        AddText(LR.Get("Нет доступных баз."));
      foreach (var app in apps)
        AddListItem(app.Name, () => Select(app));
    }

    private void Select(AppInstanceInfo app)
    {
      FormStack.Session["avaibleApps"] = null;
      FormStack.Session["selectedApp"] = app;
      Close();
    }

    protected override void OnBack()
    {
      Select(null);
    }
  }
}
