/*
 * Runs at most one background refresh of the current base at a time. Exchange returns at once if
 * no base is open, the base has no server address, or a run is already in progress. The task calls
 * MainApp.RefreshAppInfo; if that yields new info and the same base is still current, it reloads
 * Environment from it and makes it CurrentApp. Progress appears on the bottom bar only after
 * InitExchangeProgressDisplay.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Alnotor.CompactForms;
using Alnotor.Warehouse.Compact.Controls;

namespace Alnotor.Warehouse.Compact.Exchanging
{
  /// <summary>Фоновое обновление открытой базы с её сервера.</summary>
  public class MainExchangerSingleton
  {
    private bool _showProgress;
    private int _running;

    public static MainExchangerSingleton Current { get; } = new MainExchangerSingleton();

    /// <summary>С этого момента обмен показывает ход на нижней панели.</summary>
    public void InitExchangeProgressDisplay()
    {
      _showProgress = true;
    }

    public void Exchange()
    {
      var app = MainApp.CurrentApp;
      // Interlocked.Exchange sets the flag to 1 and returns the old value, so only a caller that
      // saw 0 goes on.
      if (app == null || string.IsNullOrEmpty(app.MSServerAddress) || Interlocked.Exchange(ref _running, 1) == 1)
        return;
      Task.Run(() =>
      {
        try
        {
          Progress(0);
          var info = MainApp.RefreshAppInfo(app, true);
          // RefreshAppInfo returns the same object when it fails, so a different object means
          // success. The CurrentApp check skips the swap if the user opened another base
          // meanwhile.
          if (info != app && MainApp.CurrentApp == app)
          {
            Environment.Load(info.ConfigurationPath);
            MainApp.CurrentApp = info;
          }
        }
        catch (Exception ex)
        {
          Log.Write("Exchange", ex);
        }
        finally
        {
          Progress(null);
          // Reset in finally, so a failed run does not block later ones.
          _running = 0;
        }
      });
    }

    private void Progress(int? percent)
    {
      if (_showProgress)
        FormStack.InvokeIfNeeded(() => BottomBar.Current?.SetExchangeProgress(percent), false);
    }
  }
}
