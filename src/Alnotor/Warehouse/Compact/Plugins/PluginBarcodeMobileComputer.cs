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

    public override bool IsConnected
    {
      get { return _connected; }
    }

    public static PluginBarcodeMobileComputer ConnectPluginMobileComputer(string intentName)
    {
      var intent = new Intent(intentName);
      var found = Common.Context.PackageManager.QueryIntentServices(intent, PackageInfoFlags.Services);
      if (found.Count > 0)
        intent.SetComponent(new ComponentName(found[0].ServiceInfo.PackageName, found[0].ServiceInfo.Name));
      return new PluginBarcodeMobileComputer(found.Count > 0 && Common.Context.StartService(intent) != null);
    }

    /// <summary>null, если службы с таким действием нет или она не запустилась.</summary>
    public static PluginBarcodeMobileComputer ConnectPluginMobileComputerByIntent(string intentAction)
    {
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
