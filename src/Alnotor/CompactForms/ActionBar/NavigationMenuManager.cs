using System;
using System.Collections.Generic;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Alnotor.CompactForms.ActionBar
{
  /// <summary>Боковое меню главной activity: пункты главного меню (MainMenu) строками с id menuItemLayoutResId.</summary>
  public class NavigationMenuManager
  {
    private static NavigationMenuManager _current;
    private readonly int _menuItemLayoutResId;
    private readonly List<View> _rows = new List<View>();

    public NavigationMenuManager(MainActivity activity, NavigationView navigationView, int menuItemLayoutResId)
    {
      NavigationView = navigationView;
      _menuItemLayoutResId = menuItemLayoutResId;
      _current = this;
      ShowMainMenu();
    }

    /// <summary>Главное меню вошедшего пользователя (текст, действие): его показывают главная форма и боковое меню.</summary>
    public static List<(string Text, Action Click)> MainMenu { get; } = new List<(string Text, Action Click)>();

    public NavigationView NavigationView { get; }

    public DrawerLayout Drawer { get; set; }

    /// <summary>Задаёт пункты главного меню (пустой список — меню пусто) и показывает их в боковом меню.</summary>
    public static void SetMainMenu(IEnumerable<(string Text, Action Click)> items)
    {
      MainMenu.Clear();
      MainMenu.AddRange(items);
      _current?.ShowMainMenu();
    }

    /// <summary>Закрывает выдвижную панель; false, если она не была открыта.</summary>
    public bool CloseDrawer()
    {
      if (Drawer == null || !Drawer.IsDrawerOpen((int)GravityFlags.Start))
        return false;
      Drawer.CloseDrawers();
      return true;
    }

    public void UpdateTheme()
    {
      if (FormStyle.CurrentStyle != null)
        NavigationView.SetBackgroundColor(FormStyle.CurrentStyle.BackColor);
    }

    private void ShowMainMenu()
    {
      foreach (var row in _rows)
        NavigationView.RemoveView(row);
      _rows.Clear();
      foreach (var item in MainMenu)
      {
        var row = FormStyle.ApplyFont(new TextView(NavigationView.Context) { Id = _menuItemLayoutResId, Text = item.Text }, FormStyle.CurrentStyle?.ListFont);
        row.Click += (s, e) =>
        {
          CloseDrawer();
          item.Click();
        };
        NavigationView.AddView(row);
        _rows.Add(row);
      }
    }
  }
}
