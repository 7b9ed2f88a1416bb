using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Alnotor.Warehouse.Compact.Plugins
{
  /// <summary>Плагины сканеров: поиск установленных, установка из ресурсов приложения и с сервера.</summary>
  public static class PluginManagerBase
  {
    private static readonly List<string> _notFound = new List<string>();

    public static string PluginsAssetsDir
    {
      get { return "Plugins"; }
    }

    /// <summary>Установлен ли плагин: его служба отвечает на действие или названа им (даже отключённая).</summary>
    public static bool FindPlugins(string intentName)
    {
      var pm = Common.Context.PackageManager;
      if (pm.QueryIntentServices(new Intent(intentName), PackageInfoFlags.Services).Count > 0
        || pm.GetInstalledPackages(PackageInfoFlags.Services).Any(p => p.Services != null && p.Services.Any(s => s.Name == intentName)))
        return true;
      if (!_notFound.Contains(intentName))
        _notFound.Add(intentName);
      return false;
    }

    /// <summary>Имена (без .apk) плагинов, которые искали и не нашли.</summary>
    public static string[] NotFoundPlugins()
    {
      return _notFound.ToArray();
    }

    public static bool IsPluginFileInMainApp(string name)
    {
      return Common.Context.Assets.List(PluginsAssetsDir).Contains(name + ".apk");
    }

    /// <summary>Скачивает плагин по адресу PluginsUrl в MainPath/Plugins и запускает его установку.</summary>
    public static bool DeployFromUrl(string fileName, Activity activity)
    {
      var url = MainApp.Configuration.AppSettings["PluginsUrl"];
      if (string.IsNullOrEmpty(url))
        return false;
      var dir = PathConfiguration.MainPath + "/Plugins";
      var path = dir + "/" + fileName;
      try
      {
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(path, Alnotor.Infrastructure.ManagerService.Client.GetByteArrayAsync(url + fileName).GetAwaiter().GetResult());
      }
      catch (Exception ex)
      {
        Log.Write(LR.Get("Ошибка скачивания плагина ") + fileName, ex);
        return false;
      }
      AndroidOps.Install(activity, path);
      return true;
    }
  }
}
