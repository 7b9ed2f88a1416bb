/*
 * On its first call, CheckStart starts a timer that runs the current exchanger's Exchange on a
 * pool thread every 15 minutes, starting 15 minutes later; any later call does nothing.
 */
using System;
using System.Threading;
using Alnotor.Warehouse.Compact.Exchanging;

namespace Alnotor.Warehouse.Compact.Services
{
  /// <summary>Периодический обмен открытой базы (каждые 15 минут).</summary>
  public static class ExchangeIntentService
  {
    private static Timer _timer;

    public static void CheckStart()
    {
      if (_timer == null)
        _timer = new Timer(_ => MainExchangerSingleton.Current.Exchange(), null, TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(15));
    }
  }
}
