/*
 * Starts the app as emulated Android devices of given makers, models and SDK levels. It checks,
 * through printed output, log files and written settings, how the app picks a device driver and
 * how it handles scanner plugins that are installed, disabled, missing or shipped in its assets.
 * It also covers kiosk locking, the Bluetooth scanner on the bottom bar and Wi-Fi barcodes. Args
 * turns a "maker|model" string into each App's command-line arguments. Package builds a package
 * declaration that is appended to App.Permissions when a folder is made. Logged reads the log
 * files back while the app may still be writing them.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Alnotor.Warehouse.Compact.Tests
{
  /// <summary>Issue 5: devices — detection, scanner plugins, kiosks, keys, scanner and Wi-Fi barcodes.</summary>
  public class DeviceTests
  {
    /// <summary>
    /// Device strings are "maker|model", the form Args expects.
    /// </summary>
    const string Simphone = "alps|simphone";
    const string NewlandPlugin = "com.alnotor.android.MobileSMARTS.v3.Newland.apk";

    /// <summary>
    /// Only parts[0] and parts[1] are used, so extra '|' fields are ignored, and a string without
    /// '|' throws IndexOutOfRangeException. For example, Args(Simphone, 21) gives --manufacturer,
    /// the maker, --model simphone, --sdk 21.
    /// </summary>
    static string[] Args(string device, int sdk = 28)
    {
      var parts = device.Split('|');
      return new[] { "--manufacturer", parts[0], "--model", parts[1], "--sdk", sdk.ToString() };
    }

    /// <summary>
    /// The service gets the given string both as its name and as its action, and the bool is
    /// written as lowercase "true" or "false". The package name is always com.vendor.plugin.
    /// </summary>
    static string Package(string service, bool enabled = true) =>
      $"<package name=\"com.vendor.plugin\" version=\"1.0\"><service name=\"{service}\" action=\"{service}\" enabled=\"{(enabled ? "true" : "false")}\"/></package>";

    /// <summary>All log files of the device (the log starts anew when a base is chosen).</summary>
    static string Logged(App app)
    {
      // Attempts with i = 0 to 9 are caught and retried after 100 ms, and the eleventh attempt (i
      // = 10) lets the exception out, so the wait is about one second. DirectoryNotFoundException
      // derives from IOException, so a Log folder that does not exist yet is retried as well.
      for (int i = 0; ; i++)
        try
        {
          return string.Concat(Directory.GetFiles(Path.Combine(app.Sdcard, "Log")).Select(f =>
          {
            // ReadWrite and Delete sharing let the file open while the app still holds it for
            // writing or removes it when the log starts anew.
            using var reader = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
            return reader.ReadToEnd();
          }));
        }
        catch (IOException) when (i < 10)
        {
          Thread.Sleep(100);
        }
    }

    [Fact]
    public void DetectionPicksTheDriverOfEachMakerElseAnSdkPluginElseThePhone()
    {
      // Each row is maker|model|expected driver|hard keyboard flag (default "False")|extra package
      // XML. Only the row that needs a plugin package has a fifth field, so it spells out "False"
      // as its fourth.
      var rows = new[]
      {
        "android|a25|iData25MobileComputer", "newland|nq1000|NQ1000MobileComputer", "bluebird|ef400|EF400MobileComputer",
        "sinovoip|checkway-id1101|CheckWayID1101MobileComputer", "poslab|pchk-z83|Z83MobileComputer", "rockchip|ck100|CK100MobileComputer",
        "m3mobile|m3us20w|M3us20wMobileComputer", "vanstone|a90|AisinoMobileComputer", "atol|atol smart.slim|AtolSmartSlimMobileComputer",
        "hytera|ptc760|HyteraMobileComputer", "zdmid|nq700|Nq700MobileComputer", "chainway|c72|ChainwayC72MobileComputer",
        "cipherlab|rs35|CipherLabRS30MobileComputer", "zebra technologies|tc20|TC20MobileComputer",
        "motorola solutions|mc32n0|MC32N0MobileComputer|True", "foxconn|d75e|HoneywellDataCollectionMobileComputer",
        "honeywell|ct40|HoneywellCT40MobileComputer", "pitech|lpt82|PiTECHMobileComputer", "alps|ww808_emmc|AlpsMobileComputer|True",
        "daishin|ds5|MobileBaseDS5MobileComputer", "unknown|ks8223|AzurPosMobileComputer", "urovo|p8100|UrovoP8100MobileComputer",
        "ubx|sq31q|UrovoV5100MobileComputer", "qualcomm|c60|ChainwayC60MobileComputer", "sunmi|m2__max|SunmiM2MaxMobileComputer",
        "allwinner|quad-core a64 p3|AtolKioskMobileComputer", "allwinner|xq-840|BixolonXQ840MobileComputer",
        "acme|x1|PluginBarcodeMobileComputer|False|" + Package("com.alnotor.intent.barcodeSdkDevicePlugin"),
        "google|pixel 4|AndroidMobileComputer"
      };
      // There are 29 rows, so the batches hold 6, 6, 6, 6 and 5. Every app of a batch is created
      // before the first wait, so the six run at once and each is disposed right after its own
      // checks.
      foreach (var batch in rows.Chunk(6))
      {
        // A fifth field adds that package to the device's package list. Otherwise only
        // App.Permissions is used.
        var apps = batch.Select(r => r.Split('|')).Select(r => (row: r,
          app: new App(App.NewFolder(App.Permissions + (r.Length > 4 ? r[4] : "")), Args(r[0] + "|" + r[1])))).ToArray();
        foreach (var (row, app) in apps)
          using (app)
          {
            // The keyboard line is awaited first, with 90 as the wait argument; it is shared by
            // all devices started at once.
            app.WaitFor("[keyboard] hard keyboard enabled=" + (row.Length > 3 ? row[3] : "False"), 90);
            // The trailing "\n" makes the driver name match whole, so a name that is only a prefix
            // of the logged one fails.
            Assert.Contains("Device: " + row[2] + "\n", Logged(app));
            // The device id is written to Settings.xml after start, so it is polled rather than
            // read once.
            App.Eventually(() => App.Read(Path.Combine(app.Sdcard, "Settings.xml")).Contains("DeviceId="), "device id");
          }
      }
    }

    [Fact]
    public void TooOldFirmwareSkipsTheSeuicPluginAndIsWarnedAfterLoad()
    {
      // SDK 21 stands for the 5.0 firmware that the warning names. After OK, the test expects the
      // login form ending with the scan button and no plugin question.
      using var app = App.Start(Args("seuic|pdt-90p", 21));
      app.WaitFor("Внимание!!!").WaitFor("прошивка версии 5.0. Для корректной работы требуется как минимум версия 5.1.1.").Send("tap OK")
        .WaitFor("[Сканировать]\n[end]");
      // Output holds everything printed so far, so this asserts the download never began during
      // the run.
      Assert.DoesNotContain("Скачивание плагина", app.Output);
    }

    [Fact]
    public void InstalledPluginIsStartedAndServesAsTheScanner()
    {
      // The enabled service named after the scanner plugin action should be started and then used
      // as the scanner driver.
      using var app = new App(App.NewFolder(App.Permissions + Package("alnotor.com.plugin.newlandn2sbarcodescanner")), Args(Simphone));
      app.WaitFor("[service] started com.vendor.plugin/alnotor.com.plugin.newlandn2sbarcodescanner").WaitFor("[Кладовщик]\n[end]");
      Assert.Contains("Device: PluginBarcodeMobileComputer", Logged(app));
    }

    [Fact]
    public void PluginThatDoesNotStartGivesTheHelpLink()
    {
      // The same service, declared with enabled="false", makes the app report the failed start and
      // offer the help page through a VIEW intent.
      using var app = new App(App.NewFolder(App.Permissions + Package("alnotor.com.plugin.newlandn2sbarcodescanner", false)), Args(Simphone));
      app.WaitFor("Не удалось запустить плагин интеграции").WaitFor("[Да]").Send("tap Да")
        .WaitFor("[intent] action=android.intent.action.VIEW data=https://help.example/support/70235/");
    }

    [Fact]
    public void MissingPluginIsDownloadedFromTheServerAndInstalledOnYes()
    {
      using var server = new Server();
      var folder = App.NewFolder();
      // Settings.xml is placed before the start so that the app takes its plugin URL from the
      // local test server.
      Directory.CreateDirectory(Path.Combine(folder, "sdcard", "Alnotor"));
      File.WriteAllText(Path.Combine(folder, "sdcard", "Alnotor", "Settings.xml"),
        $"<Settings><AppSettings PluginsUrl=\"http://{server.Address}/plugins/\"/></Settings>");
      using var app = new App(folder, Args(Simphone));
      // After "Да", the package is expected under Plugins/ and handed to the installer through the
      // app's content provider URI. The login form then follows.
      app.WaitFor("требуется скачать плагин " + NewlandPlugin).Send("tap Да")
        .WaitFor("[intent] action=android.intent.action.VIEW data=content://com.alnotor.android.MobileSMARTS.v3.provider/")
        .WaitFor("Plugins/" + NewlandPlugin + " type=application/vnd.android.package-archive").WaitFor("[Кладовщик]");
    }

    [Fact]
    public void MissingPluginDeclinedGoesOnWithTheCameraAndTheAlpsEnterKey()
    {
      using var app = App.Start(Args(Simphone));
      // After "Нет", scanning falls back to the camera, and the DpadCenter key is expected to
      // close the camera view and return to the login form.
      app.WaitFor("требуется скачать плагин " + NewlandPlugin).Send("tap Нет")
        .WaitFor("[Сканировать]").Send("tap Сканировать").WaitFor("Камера: наведите на штрихкод")
        .Send("key DpadCenter").WaitFor("[Сканировать]\n[end]");
    }

    [Theory]
    [InlineData("alps|n7000r")]
    [InlineData("alps|atol smart.pro")]
    public void MissingAlpsPluginIsAskedForOnceThenTheLoginGoesOn(string device)
    {
      using var app = App.Start(Args(device));
      // The one-second sleep gives a second question time to appear before NotPrinted checks that
      // no download started.
      app.WaitFor("требуется скачать плагин").Send("tap Нет").WaitFor("[Кладовщик]");
      Thread.Sleep(1000);
      app.NotPrinted("Скачивание плагина");
    }

    [Fact]
    public void MissingPluginThatShipsWithTheAppIsInstalledFromItsAssets()
    {
      using var app = App.Start(Args("kaicom|k7"));
      // Even after "Нет", this device's plugin is expected to be installed from the app's own
      // Plugins asset.
      app.WaitFor("требуется скачать плагин").Send("tap Нет")
        .WaitFor("Plugins/alnotor.com.plugin.kaicombarcodescanner.apk type=application/vnd.android.package-archive");
    }

    /// <summary>A device folder whose preferences switch the Bluetooth scanner on.</summary>
    static string WithBluetoothScanner()
    {
      // The preferences file is written before the first start, so the externalScanner switch is
      // already on when the app reads it.
      var folder = App.NewFolder();
      Directory.CreateDirectory(Path.Combine(folder, "data", "shared_prefs"));
      File.WriteAllText(Path.Combine(folder, "data", "shared_prefs", "com.alnotor.android.MobileSMARTS.v3_preferences.xml"),
        "<map><boolean name=\"externalScanner\" value=\"true\"/></map>");
      return folder;
    }

    [Fact]
    public void PhoneScansThroughTheCameraAndShowsTheBluetoothScannerOnTheBottomBar()
    {
      using var app = new App(WithBluetoothScanner(), Args("google|pixel 4"));
      // On a phone the camera does the scanning, and the scanned user code logs in straight to the
      // warehouse choice.
      app.WaitFor("[Сканировать]\nBT-сканер").Send("tap Сканировать").WaitFor("Камера: наведите на штрихкод")
        .Send("scan USER001").WaitFor("# Выбор склада");
    }

    [Fact]
    public void DeviceThatHidesTheBottomPanelShowsNoScannerStatus()
    {
      using var app = new App(WithBluetoothScanner(), Args("pitech|lpt82"));
      // The final "[end]" lets the whole warehouse screen print before Output is searched for the
      // scanner item.
      app.WaitFor("[Кладовщик]\n[end]").Send("scan USER001").WaitFor("# Выбор склада").WaitFor("[end]");
      Assert.DoesNotContain("BT-сканер", app.Output);
    }

    [Fact]
    public void KioskLocksOnTheFirstFormAndUnlocksOnExitAfterAskingTheInstallHelper()
    {
      // The extra package declares a receiver for the install-helper broadcast that the kiosk
      // start sends.
      using var app = new App(App.NewFolder(App.Permissions + "<package name=\"com.vendor.installhelper\" version=\"1.0\">" +
        "<receiver name=\"alnotor.warehouse.compact.InstallHelperReceiver\" action=\"alnotor.InstallHelper\"/></package>"), Args("newland|nq1000"));
      // The test answers the helper's broadcast with resultFlag=true. Only then are landscape
      // orientation and lock-task mode expected.
      app.WaitFor("[broadcast] alnotor.InstallHelper PackageName=com.alnotor.android.MobileSMARTS.v3")
        .Send("broadcast alnotor.InstallHelper.Result resultFlag=true")
        .WaitFor("[orientation] Landscape").WaitFor("[locktask] on").WaitFor("[Кладовщик]");
      var prefs = Path.Combine(app.Folder, "data", "shared_prefs", "com.alnotor.android.MobileSMARTS.v3_preferences.xml");
      // lockAcquired is written asynchronously, so it is polled.
      App.Eventually(() => App.Read(prefs).Contains("<boolean name=\"lockAcquired\" value=\"true\""), "lockAcquired");
      // Back on the first form is expected to leave lock-task mode and end with exit code 0.
      app.Send("back").WaitFor("[locktask] off").WaitFor("[exit] 0");
    }

    [Fact]
    public void WiFiBarcodeConnectsToTheNetworkOtherBarcodesGoToTheForm()
    {
      using var app = App.Start(Args("zebra technologies|tc20"));
      // WIFI:S:<ssid>;T:<security>;P:<password>;; is the common Wi-Fi barcode form. The first code
      // connects to "Net", and the second, with no password, opens the Wi-Fi form again.
      app.WaitFor("# Вход").Send("scan WIFI:S:Net;T:WPA;P:secret;;")
        .WaitFor("# Подключение к Wi-Fi").WaitFor("Сеть: Net").Send("tap Подключиться")
        .WaitFor("[wifi] connected \"Net\"").WaitFor("# Вход").Send("scan WIFI:S:Net;T:nopass;;").WaitFor("# Подключение к Wi-Fi")
        .Send("scan USER001");
      // A user code scanned while the Wi-Fi form is open must not log in. After the sleep,
      // NotPrinted checks that, and the same code after "Отмена" does log in.
      Thread.Sleep(1000);
      app.NotPrinted("# Выбор склада").Send("tap Отмена").WaitFor("# Вход")
        .Send("scan USER001").WaitFor("# Выбор склада");
    }
  }
}
