using System;
using Android.Content;
using Android.Content.PM;
using Alnotor.Barcoding.Hardware;

namespace Alnotor.Warehouse.Compact.Plugins
{
  /// <summary>Сканер, которым управляет служба-плагин; её штрихкоды приходят тем же сообщением сканера.</summary>
  public class PluginBarcodeMobileComputer : MobileComputer
  {
    private readonly bool _connected;

    private PluginBarcodeMobileComputer(bool connected)
    {
      _connected = connected;
    }

    public override bool IsConnected => _connected;

    public static PluginBarcodeMobileComputer ConnectPluginMobileComputer(string intentName)
    {
      return new PluginBarcodeMobileComputer(Common.Context.StartService(new Intent(intentName)) != null);
    }

    /// <summary>null, если службы с таким действием нет или она не запустилась.</summary>
    public static PluginBarcodeMobileComputer ConnectPluginMobileComputerByIntent(string intentAction)
    {
      if (Common.Context.PackageManager.QueryIntentServices(new Intent(intentAction), PackageInfoFlags.Services).Count == 0)
        return null;
      var comp = ConnectPluginMobileComputer(intentAction);
      return comp.WaitForConnection(TimeSpan.Zero) ? comp : null;
    }

    /// <summary>Служба подключается при запуске; не запущенная не подключится никогда, её сканер освобождается.</summary>
    public bool WaitForConnection(TimeSpan timeout)
    {
      if (!_connected)
        Dispose();
      return _connected;
    }
  }
}
