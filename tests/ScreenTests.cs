/*
 * Starts the app with chosen style settings, user preferences and device or screen arguments, then
 * checks the printed screen for orientation, the side menu, the action and bottom bars, font
 * sizes, the title brand and file or help links, and rebuilding on rotation. Start prepares a
 * fresh folder from those three inputs, and LastScreen cuts the output down to the most recent
 * main-activity screen so that earlier screens do not satisfy the checks. Orientation is matched
 * as a whole line, and menu and bar items are checked by their presence in that last screen.
 */
using System;
using System.IO;
using Xunit;

namespace Alnotor.Warehouse.Compact.Tests
{
  /// <summary>Issue 7: orientation, side menu, bars, fonts, branding, rotation and links, from the start.</summary>
  public class ScreenTests
  {
    /// <summary>
    /// At 240 dpi the screen measures 1200/240 = 5 by 1920/240 = 8 inches.
    /// </summary>
    const string Big = "--screen|1200x1920|--dpi|240"; // 9.4"
    const string Ck100 = "--manufacturer|rockchip|--model|ck100"; // kiosk whose driver prefers landscape
    const string Kiosk = "--manufacturer|rockchip|--model|nq500"; // kiosk with a plain driver
    /// <summary>
    /// Expected screen text is joined with the platform newline.
    /// </summary>
    static readonly string NL = System.Environment.NewLine;

    /// <summary>A start with the client's style settings, the user's preferences and the device/screen arguments ('|'-separated).</summary>
    static App Start(string style, string prefs, string args)
    {
      var folder = App.NewFolder();
      var alnotor = Path.Combine(folder, "sdcard", "Alnotor");
      Directory.CreateDirectory(alnotor);
      if (style != "")
        File.WriteAllText(Path.Combine(alnotor, "Settings.xml"), "<Settings><style " + style + "/></Settings>");
      Directory.CreateDirectory(Path.Combine(folder, "data", "shared_prefs"));
      File.WriteAllText(Path.Combine(folder, "data", "shared_prefs", "com.alnotor.android.MobileSMARTS.v3_preferences.xml"), "<map>" + prefs + "</map>");
      // An empty args string gives no arguments. Otherwise every '|'-separated piece is one
      // argument.
      return new App(folder, args == "" ? new string[0] : args.Split('|'));
    }

    /// <summary>The last screen of the main activity printed so far.</summary>
    static string LastScreen(App app)
    {
      var all = app.Output;
      // If no BaseForm screen was printed, LastIndexOf returns -1 and Substring throws
      // ArgumentOutOfRangeException.
      return all.Substring(all.LastIndexOf("[screen BaseForm]", StringComparison.Ordinal));
    }

    /// <summary>Preferences: orientation -1 none, 0 auto, 1 landscape, 2 portrait; side menu -1 none, 0 show, 1 hide, 2 as configured.</summary>
    [Theory]
    [InlineData("", -1, -1, "", "Portrait", false)]
    [InlineData("ScreenOrientation=\"Auto\"", -1, -1, Big, "Sensor", false)]
    [InlineData("ScreenOrientation=\"Portrait\"", -1, -1, Big, "Portrait", false)]
    [InlineData("ScreenOrientation=\"Landscape\"", -1, -1, "", "SensorLandscape", true)]
    [InlineData("ScreenOrientation=\"Landscape\" ShowQuickActionsMenu=\"false\"", -1, -1, "", "SensorLandscape", false)]
    [InlineData("ScreenOrientation=\"Landscape\"", 2, -1, "", "Portrait", false)]
    [InlineData("ScreenOrientation=\"Portrait\" ShowQuickActionsMenu=\"false\"", 1, 0, "", "SensorLandscape", true)]
    [InlineData("ScreenOrientation=\"Landscape\"", -1, 1, "", "SensorLandscape", false)]
    [InlineData("ScreenOrientation=\"Landscape\" ShowQuickActionsMenu=\"false\"", -1, 2, "", "SensorLandscape", false)]
    [InlineData("ShowQuickActionsMenu=\"true\"", -1, -1, Ck100, "Landscape", false)]
    [InlineData("", -1, -1, Kiosk, "Landscape", false)]
    public void OrientationAndSideMenuFollowPreferencesSettingsDeviceAndScreen(string style, int orientationPref, int leftPanel, string args, string orientation, bool menu)
    {
      // A set orientation preference writes both the boolean flag and the int. For example,
      // Portrait style with preference 1 and side menu 0 expects SensorLandscape with the menu
      // shown, even though the style turns the menu off.
      var prefs = (orientationPref < 0 ? "" : "<boolean name=\"orientationValue21\" value=\"true\"/><int name=\"orientationValue22\" value=\"" + orientationPref + "\"/>")
        + (leftPanel < 0 ? "" : "<int name=\"leftPanelbehavior\" value=\"" + leftPanel + "\"/>");
      using var app = Start(style, prefs, args);
      // The trailing newline stops "Sensor" from matching "SensorLandscape". NotPrinted then
      // checks that no second orientation change came after the login.
      app.WaitFor("[orientation] " + orientation + NL).WaitFor("[Кладовщик]").NotPrinted("[orientation]");
      Assert.Equal(menu, LastScreen(app).Contains("<menu>"));
    }

    [Theory]
    [InlineData("", "", true, true)]
    [InlineData("ShowActionBar=\"false\"", "", false, true)]
    [InlineData("ForceHideActionBar=\"true\" ShowActionBar=\"true\"", "", false, true)]
    [InlineData("HideBottomBar=\"true\"", "", true, false)]
    [InlineData("", Kiosk, false, true)]
    [InlineData("", "--manufacturer|zebra technologies|--model|wt6000", false, false)]
    public void BarsFollowSettingsKioskAndDevice(string style, string args, bool actionBar, bool bottomBar)
    {
      // the Bluetooth scanner preference puts an item on the bottom bar
      using var app = Start(style, "<boolean name=\"externalScanner\" value=\"true\"/>", args);
      // The action bar is recognised by the "# Вход" title, and the bottom bar by the scanner item
      // that the preference puts there.
      app.WaitFor("[Кладовщик]");
      var screen = LastScreen(app);
      Assert.Equal(actionBar, screen.Contains("# Вход"));
      Assert.Equal(bottomBar, screen.Contains("BT-сканер"));
    }

    [Fact]
    public void TurningTheDeviceRebuildsTheLayoutAndKeepsTheCameraPreview()
    {
      using var app = Start("", "", Big);
      // On the big screen Sensor lets rotation switch between landscape, with the side menu, and
      // portrait, without it. The camera text must appear again after each rebuild.
      app.WaitFor("[orientation] Sensor").WaitFor("[Сканировать]").Send("tap Сканировать")
        .WaitFor("Камера: наведите на штрихкод").Send("rotate")
        .WaitFor("[screen BaseForm]" + NL + "<menu>" + NL + "# Вход").WaitFor("Камера: наведите на штрихкод").Send("rotate")
        .WaitFor("[screen BaseForm]" + NL + "# Вход").WaitFor("Камера: наведите на штрихкод");
      Assert.DoesNotContain("<menu>", LastScreen(app));
    }

    /// <summary>Each font preference is seen: list rows, other text, other buttons, a message caption.</summary>
    [Theory]
    [InlineData("list", 18, "", "", "[Администратор] {18sp}")]
    [InlineData("normalSmall", 20, "", "tap Администратор", "Администратор {20sp}")]
    [InlineData("normal", 24, "", "tap Администратор", "[Войти] {24sp}")]
    [InlineData("large", 28, "--manufacturer|alps|--model|simphone", "", "Скачивание плагина {28sp}")]
    public void EachFontPreferenceIsSeenOnScreen(string preference, int size, string args, string input, string line)
    {
      // Each preference is written as an int in sp. Two rows tap the user first, because their
      // text only appears on the password screen.
      using var app = Start("", $"<int name=\"{preference}\" value=\"{size}\"/>", args);
      if (input != "")
        app.WaitFor("[Администратор]").Send(input);
      // The line includes the "{Nsp}" size suffix and ends with the newline, so the size must
      // match exactly.
      app.WaitFor(line + NL);
    }

    [Fact]
    public void SideMenuListsTheMainMenuBesideTheContentInLandscapeAndInTheDrawerInPortrait()
    {
      // In landscape the menu entries are printed before the form's content, and they stay there
      // through documents, closing and logout.
      using (var app = Start("ScreenOrientation=\"Landscape\"", "", ""))
        app.WaitFor("<menu>" + NL + "# Вход").Send("tap Кладовщик", "tap Войти")
          .WaitFor("<menu>" + NL + "[Приход]" + NL + "[Подбор заказа]" + NL + "# Главное меню").Send("tap Приход")
          .WaitFor("Документ: Приход").Send("tap Подбор заказа").WaitFor("Документ: Подбор заказа")
          .Send("tap Закрыть документ", "tap Выйти из пользователя").WaitFor("<menu>" + NL + "# Вход");
      using (var app = Start("", "", ""))
      {
        // In portrait the menu is printed only after Menu is tapped, back closes it, and choosing
        // an entry from it leaves no menu on the last screen.
        app.WaitFor("[Кладовщик]").Send("tap Кладовщик", "tap Войти").WaitFor("# Главное меню" + NL + "[Menu]").NotPrinted("<menu>")
          .Send("tap Menu").WaitFor("<menu>" + NL + "[Приход]" + NL + "[Подбор заказа]" + NL + "[end]")
          .Send("back").WaitFor("[Выход] {18sp}" + NL + "[end]").Send("tap Menu").WaitFor("<menu>")
          .Send("tap Подбор заказа").WaitFor("Документ: Подбор заказа");
        Assert.DoesNotContain("<menu>", LastScreen(app));
      }
    }

    /// <summary>A base "Магазин" whose start handler shows a message with a link to a file of the sdcard.</summary>
    static string ShopFolder(bool forceAuth, string baseBrand, string appBrand)
    {
      // Passing null to WithBase gives no configuration, so the file is written here with
      // ForceAuth and a start handler whose message holds an escaped HTML link to report.txt.
      var folder = App.WithBase("s1", "Магазин", null);
      var alnotor = Path.Combine(folder, "sdcard", "Alnotor");
      var shop = Path.Combine(alnotor, "Documents", "s1");
      File.WriteAllText(Path.Combine(alnotor, "report.txt"), "отчёт");
      File.WriteAllText(Path.Combine(shop, "Configuration.xml"), $"<Configuration Name=\"Магазин\" ForceAuth=\"{forceAuth.ToString().ToLower()}\" " +
        "OnStartHandler=\"Hello\"><Warehouse Id=\"1\" Name=\"Склад\"/><UserGroup Id=\"g\" Name=\"G\"/><User Id=\"1\" Name=\"Иван\" Password=\"\" Group=\"g\" Warehouses=\"1\"/>" +
        $"<Operation Name=\"Hello\"><Action Type=\"Message\" Text=\"Смотрите &lt;a href=&quot;file:{alnotor}/report.txt&quot;&gt;отчёт&lt;/a&gt;\"/></Operation></Configuration>");
      // A non-null brand goes into Branding/BrandName.txt of the base folder or the app folder.
      foreach (var (dir, brand) in new[] { (shop, baseBrand), (alnotor, appBrand) })
        if (brand != null)
        {
          Directory.CreateDirectory(Path.Combine(dir, "Branding"));
          File.WriteAllText(Path.Combine(dir, "Branding", "BrandName.txt"), brand);
        }
      return folder;
    }

    [Theory]
    [InlineData(false, "Бренд базы", "Бренд приложения", "Бренд базы")]
    [InlineData(false, null, "Бренд приложения", "Бренд приложения")]
    [InlineData(true, null, null, "Авторизация")]
    [InlineData(true, "Бренд базы", null, "Бренд базы")]
    public void TitleIsTheBrandOrAuthorization(bool forceAuth, string baseBrand, string appBrand, string title)
    {
      using var app = new App(ShopFolder(forceAuth, baseBrand, appBrand));
      // The base brand wins over the app brand, and with neither, ForceAuth gives "Авторизация".
      // ForceAuth also puts a user field in place of the start message.
      app.WaitFor("[screen BaseForm]" + NL + "# " + title + NL + "[Menu]" + NL + (forceAuth ? "[edit: Пользователь:]" : "Смотрите отчёт"));
    }

    [Theory]
    [InlineData("28", "content://com.alnotor.android.MobileSMARTS.v3.provider/")]
    [InlineData("23", "file:///")]
    public void FileLinkInAFormTextOpensTheFile(string sdk, string uri)
    {
      var folder = ShopFolder(false, null, null);
      using var app = new App(folder, "--sdk", sdk);
      app.WaitFor("Смотрите отчёт").Send("tap отчёт")
        .WaitFor("[intent] action=android.intent.action.VIEW data=" + uri + Path.Combine(folder, "sdcard", "Alnotor", "report.txt").TrimStart('/') + " type=text/plain");
    }

    [Fact]
    public void PluginNotStartedMessageLinkOpensTheBrowser()
    {
      // The plugin service is declared with enabled="false", so the start shows the plugin-failure
      // message with its help link.
      using var app = new App(App.NewFolder(App.Permissions + "<package name=\"p\" version=\"1\"><service name=\"alnotor.com.plugin.idatabarcodescanner\" " +
        "action=\"alnotor.com.plugin.idatabarcodescanner\" enabled=\"false\"/></package>"), "--manufacturer", "idata", "--model", "95w series");
      app.WaitFor("Как решить проблему, читайте здесь.").Send("tap читайте здесь")
        .WaitFor("[intent] action=android.intent.action.VIEW data=https://help.example/support/70235/");
    }
  }
}
