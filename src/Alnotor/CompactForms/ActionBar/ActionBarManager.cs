/*
 * Stores the wanted title, logo and visibility of the main activity's action bar and reapplies all
 * of them through Apply whenever one changes, so later calls always push the full state.
 * InitializeActionBarDrawerToggle binds the toolbar and optional drawer, colours the toolbar from
 * the current style, and then applies the stored state.
 */
using Android.Graphics.Drawables;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

namespace Alnotor.CompactForms.ActionBar
{
  /// <summary>Панель действий главной activity: заголовок, логотип, видимость, кнопка бокового меню.</summary>
  public class ActionBarManager
  {
    private readonly MainActivity _activity;
    private ActionBarDrawerToggle _toggle;
    private Toolbar _toolbar;
    private string _title;
    private Drawable _logo;
    private bool _visible = true;

    public ActionBarManager(MainActivity activity)
    {
      _activity = activity;
    }

    public int SearchSrcText { get; set; }
    public int SearchMagIcon { get; set; }
    public int SearchCloseBtn { get; set; }
    public int IcSearch { get; set; }
    public int OverflowIcon { get; set; }
    public int IcBack { get; set; }
    public int IcMenuSave { get; set; }

    /// <summary>Меню показано сбоку (альбомный режим), а не в выдвижной панели.</summary>
    public bool IsInLandscapeMode { get; private set; }

    public void InitializeActionBarDrawerToggle(DrawerLayout drawer, Toolbar toolbar, bool landscape)
    {
      IsInLandscapeMode = landscape;
      _toolbar = toolbar;
      // Any earlier toggle is dropped; without a drawer none is made and GetActionBarDrawerToggle
      // returns null.
      _toggle = null;
      if (drawer != null)
      {
        _toggle = new ActionBarDrawerToggle(_activity, drawer, toolbar, 0, 0);
        // In landscape the menu sits at the side, so the drawer indicator is turned off.
        _toggle.DrawerIndicatorEnabled = !landscape;
        drawer.AddDrawerListener(_toggle);
        // SyncState sets the indicator to match whether the drawer is currently open.
        _toggle.SyncState();
      }
      UpdateTheme();
      Apply();
    }

    public ActionBarDrawerToggle GetActionBarDrawerToggle()
    {
      return _toggle;
    }

    public void SetActionBarVisibility(bool visible)
    {
      _visible = visible;
      Apply();
    }

    public void SetTitle(string title)
    {
      _title = title;
      Apply();
    }

    public void SetLogo(Drawable logo)
    {
      _logo = logo;
      Apply();
    }

    public void RefreshTitle()
    {
      Apply();
    }

    /// <summary>Переносит заголовок, логотип и видимость на текущую панель действий.</summary>
    public void Apply()
    {
      // Posts to the UI thread without waiting, so setters can be called from any thread; the
      // fields are read when the action runs, so the latest values are the ones shown.
      FormStack.InvokeIfNeeded(() =>
      {
        var bar = _activity.SupportActionBar;
        // Without a support action bar nothing is applied yet; the stored values take effect on a
        // later Apply.
        if (bar == null)
          return;
        // A null title or logo leaves whatever the bar already shows.
        if (_title != null)
          bar.Title = _title;
        if (_logo != null)
        {
          bar.SetDisplayShowHomeEnabled(true);
          bar.SetLogo(_logo);
        }
        // The bar is shown only when this manager wants it visible and the activity's
        // ActionBarShowDefault also allows it; otherwise it is hidden.
        if (_visible && _activity.ActionBarShowDefault)
          bar.Show();
        else
          bar.Hide();
      }, false);
    }

    public void UpdateTheme()
    {
      if (_toolbar != null && FormStyle.CurrentStyle != null)
        _toolbar.SetBackgroundColor(FormStyle.CurrentStyle.BackColor);
    }
  }
}
