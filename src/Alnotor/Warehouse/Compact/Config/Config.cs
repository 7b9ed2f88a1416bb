/*
 * Loads build-level settings from the AppSettings.xml asset: lazily on the first Instance access,
 * or again through LoadAssetsExtentions, which replaces the cached instance. AppTypeId drives
 * IsAppFiltered, which hides bases of another type from selection and from automatic opening.
 * ExtractDemoConfig copies the demo Configuration.xml from assets into MainPath/Documents/Demo. It
 * reads the demo app.xml as an AppInstanceInfo, points its paths at that folder, marks it as a
 * demo and saves it.
 */
using System.IO;
using System.Xml.Linq;
using Alnotor.DataExchanging;
using Alnotor.Infrastructure;

namespace Alnotor.Warehouse.Compact.Config
{
  /// <summary>Собственные настройки приложения: Assets/AppSettings.xml.</summary>
  public class Config
  {
    private static Config _instance;

    public static Config Instance
    {
      get { return _instance ?? (_instance = Load()); }
    }

    /// <summary>Тип приложения этой сборки; базы другого типа отфильтровываются.</summary>
    public string AppTypeId { get; private set; }
    public bool NeedDeviceId { get; private set; }
    public bool NeedExtractDemo { get; private set; }

    public bool IsAppFiltered(AppInstanceInfo info)
    {
      // Example: build type "A" with base type "B" is filtered; if either type is empty, the base
      // is kept.
      return !string.IsNullOrEmpty(AppTypeId) && !string.IsNullOrEmpty(info.AppTypeId) && AppTypeId != info.AppTypeId;
    }

    public static void LoadAssetsExtentions()
    {
      _instance = Load();
    }

    /// <summary>Копирует демо-базу из ресурсов в MainPath/Documents/Demo и регистрирует её.</summary>
    public static void ExtractDemoConfig()
    {
      string dir = PathConfiguration.MainPath + "/Documents/Demo";
      // Creating Docs also creates the Demo folder that the copy below writes into.
      Directory.CreateDirectory(dir + "/Docs");
      using (var src = Open("Demo/Configuration.xml"))
      using (var dst = File.Create(dir + "/Configuration.xml"))
        src.CopyTo(dst);
      AppInstanceInfo info;
      using (var src = Open("Demo/app.xml"))
        info = (AppInstanceInfo)Serializer.Deserialize(XElement.Load(src));
      info.IsDemo = true;
      // Paths are set to the extracted location, whatever app.xml contained.
      info.ConfigurationPath = dir;
      info.DocumentsPath = dir + "/Docs";
      info.Save();
    }

    private static Config Load()
    {
      using (var s = Open("AppSettings.xml"))
      {
        var e = XElement.Load(s);
        return new Config
        {
          AppTypeId = (string)e.Attribute("AppTypeId"),
          NeedDeviceId = (bool?)e.Attribute("NeedDeviceId") ?? false,
          NeedExtractDemo = (bool?)e.Attribute("NeedExtractDemo") ?? false
        };
      }
    }

    // Application.Context: Config читается до того, как activity установит Common.Context.
    private static Stream Open(string asset)
    {
      return Android.App.Application.Context.Assets.Open(asset);
    }
  }
}
