using Android.Support.Design.Widget;
using Android.Support.V4.Widget;

namespace Alnotor.CompactForms.ActionBar
{
  /// <summary>Боковое меню главной activity.</summary>
  public class NavigationMenuManager
  {
    public NavigationMenuManager(MainActivity activity, NavigationView navigationView, int menuItemLayoutResId)
    {
      NavigationView = navigationView;
    }

    public NavigationView NavigationView { get; }

    public DrawerLayout Drawer { get; set; }

    public void UpdateTheme()
    {
      if (FormStyle.CurrentStyle != null)
        NavigationView.SetBackgroundColor(FormStyle.CurrentStyle.BackColor);
    }
  }
}
