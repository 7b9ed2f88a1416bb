/*
 * Covers the app around its own lifetime: starts by another app's intent with a document to hand
 * back, boot starts when autorun is stored, and reopening from saved state. It also covers crash
 * and uncaught-exception restarts, screen, USB and connectivity broadcasts, and what the log holds
 * with debug on. OwnBase prepares a folder whose single base has one passwordless user, and Login
 * walks such a base from the login list to the main menu. Several tests run the app twice on one
 * folder, closing the first run in its own using block before the next reads the files it left.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Alnotor.Warehouse.Compact.Tests
{
  /// <summary>Issue 8: other apps' intents, autorun, saved state, crashes, receivers, logs.</summary>
  public class LifecycleTests
  {
    const string Base = "16424009-0d26-4b98-97d9-ceccc1cb1935";

    /// <summary>A device whose only known base B has one user without password and a warehouse (plus Settings.xml content).</summary>
    static string OwnBase(string server = "", string settings = "") => App.WithBase(Base, "Склад", server != "" ? null :
      "<Configuration Name=\"Склад\"><Warehouse Id=\"1\" Name=\"Склад 1\"/><UserGroup Id=\"g\" Name=\"Группа\"/>" +
      "<User Id=\"1\" Name=\"Оператор\" Password=\"\" Group=\"g\" Warehouses=\"1\"/></Configuration>", server, settings);

    /// <summary>
    /// Tapping the user and then Войти only reaches the main menu because the user has no password.
    /// </summary>
    static App Login(App app) => app.WaitFor("[Кладовщик]").Send("tap Кладовщик").WaitFor("[Войти]").Send("tap Войти").WaitFor("# Главное меню");

    [Fact]
    public void AnotherAppsStartOpensItsBaseKeepsItsDocumentAndGetsItBackOnExit()
    {
      // The extras name the demo base, the broadcast action for the reply, and the document to
      // open.
      using var app = App.Start("--action", "com.alnotor.mobilesmarts", "--extra", "AppId=" + App.Demo, "--extra", "IntentReply=com.caller.REPLY",
        "--extra", "IntentDocument=<Document Id=\"d1\" DocumentTypeName=\"Приход\"/>");
      Login(app);
      Assert.True(File.Exists(Path.Combine(app.Sdcard, "Documents", "Demo", "Docs", "d1.xml")));
      // The returned document has " />" where the input had "/>", so it is the document written
      // back by the app rather than the extra echoed unchanged.
      app.Send("back").WaitFor("Выйти из программы?").Send("tap Да")
        .WaitFor("[broadcast] com.caller.REPLY IntentDocument=<Document Id=\"d1\" DocumentTypeName=\"Приход\" />").WaitFor("[exit] 0");
    }

    [Fact]
    public void AutorunIsStoredAndTheBootStartsTheApp()
    {
      string folder;
      // The folder is kept past disposal, so the boot start below reads the preferences the first
      // run saved.
      using (var app = App.Start("--extra", "SetAutoRun=true"))
      {
        app.WaitFor("# Вход").Send("home").WaitFor("[exit] 0");
        folder = app.Folder;
      }
      // Single requires exactly one *_preferences.xml file. The written boolean has the " />"
      // spacing that the assertion matches.
      var prefs = Directory.GetFiles(Path.Combine(folder, "data", "shared_prefs"), "*_preferences.xml").Single();
      Assert.Contains("<boolean name=\"autoRun\" value=\"true\" />", File.ReadAllText(prefs));
      using var boot = new App(folder, "--boot");
      boot.WaitFor("[screen Splash]").WaitFor("# Вход");
    }

    [Fact]
    public void SavedStateReopensTheDocumentWithinTwentyMinutesAndIsIgnoredLater()
    {
      string folder;
      using (var app = App.Start())
      {
        // Pressing home with a document open is what stores the saved state.
        Login(app).Send("tap Приход").WaitFor("Документ: Приход").Send("home").WaitFor("[exit] 0");
        folder = app.Folder;
      }
      var state = Path.Combine(folder, "system", "state.xml");
      // The state file holds the document id as element text under name="OpenedDocumentId".
      var id = System.Xml.Linq.XElement.Load(state).Elements().Single(e => (string)e.Attribute("name") == "OpenedDocumentId").Value;
      using (var app = new App(folder))
        app.WaitFor("Документ: Приход " + id).Send("home").WaitFor("[exit] 0");
      var xml = System.Xml.Linq.XElement.Load(state);
      var time = xml.Elements().Single(e => (string)e.Attribute("name") == "StateTime");
      // StateTime is local ticks. Moving it 21 minutes back puts it just past the twenty-minute
      // window, so the third start should show the login with no document.
      time.SetAttributeValue("value", DateTime.Now.AddMinutes(-21).Ticks);
      xml.Save(state);
      using var late = new App(folder);
      late.WaitFor("# Вход").WaitFor("[Кладовщик]").NotPrinted("Документ");
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AStartAfterACrashAsksToSendTheLogsThenStarts(bool send)
    {
      var folder = App.NewFolder();
      Directory.CreateDirectory(Path.Combine(folder, "data"));
      // An existing "running" file in data is what makes this start count as one after a crash.
      File.WriteAllText(Path.Combine(folder, "data", "running"), "");
      using var app = new App(folder);
      app.WaitFor("Приложение было аварийно завершено. Отправить журналы разработчикам?").Send(send ? "tap Да" : "tap Нет");
      if (send)
        app.WaitFor("[intent] action=android.intent.action.SEND type=text/plain android.intent.extra.TEXT=" + Path.Combine(app.Sdcard, "Log"));
      app.WaitFor("[screen Splash]").WaitFor("# Вход");
      // Both answers reach the login, but only "Да" sends the SEND intent and writes logcat.log.
      Assert.Equal(send, app.Output.Contains("android.intent.action.SEND"));
      Assert.Equal(send, File.Exists(Path.Combine(app.Sdcard, "logcat.log")));
    }

    /// <summary>The saved state reopens a document whose file an earlier crash left broken: loading it throws on the main thread.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnUncaughtExceptionIsLoggedThenRestartsWithAutorunElseFinishes(bool autoRun)
    {
      var folder = OwnBase();
      var docs = Path.Combine(folder, "sdcard", "Alnotor", "Documents", Base, "Docs");
      Directory.CreateDirectory(docs);
      // The document XML is cut off after its attributes, so loading it throws XmlException.
      File.WriteAllText(Path.Combine(docs, "bad.xml"), "<Document Id=\"bad\"");
      // The fresh StateTime keeps the saved state inside its window, so the start reopens the
      // broken document for the given base, user and warehouse.
      File.WriteAllText(Path.Combine(folder, "system", "state.xml"), $"<map><string name=\"OpenedDocumentId\">bad</string><string name=\"AppId\">{Base}</string>" +
        $"<string name=\"UserId\">1</string><string name=\"WarehouseId\">1</string><long name=\"StateTime\" value=\"{DateTime.Now.Ticks}\"/></map>");
      using var app = autoRun ? new App(folder, "--extra", "SetAutoRun=true") : new App(folder);
      // Only with autorun is the crash reported to BaseForm and an alarm set. Both cases exit with
      // code 2.
      if (autoRun)
        app.WaitFor("ms: alnotor.warehouse.compact.BaseForm crash=True");
      app.WaitFor("[exit] 2");
      Assert.Equal(autoRun, app.Output.Contains("[alarm]"));
      Assert.Equal(2, app.ExitCode());
      // The exception is expected in the log wrapped as a Java Throwable raised on the GUI thread.
      Assert.Contains("UncaughtException: GUI Java.Lang.Throwable: System.Xml.XmlException",
        string.Concat(Directory.GetFiles(Path.Combine(app.Sdcard, "Log")).Select(File.ReadAllText)));
    }

    [Fact]
    public void ScreenOffStopsTheScannerAndUsbShowsTheFiles()
    {
      using var app = App.Start();
      // While the screen is off a scan should be rebroadcast rather than log in. After SCREEN_ON
      // the same code logs in, and a USB connection makes the app announce Apps.xml to the media
      // scanner.
      app.WaitFor("[Кладовщик]").Send("broadcast android.intent.action.SCREEN_OFF", "scan USER002")
        .WaitFor("[broadcast] alnotor.intent.action.BARCODE data=USER002")
        .Send("broadcast android.intent.action.SCREEN_ON", "scan USER002").WaitFor("# Главное меню").WaitFor("Склад: Основной склад")
        .Send("broadcast android.hardware.usb.action.USB_STATE connected=true").WaitFor("[media] " + Path.Combine(app.Sdcard, "Apps.xml"));
    }

    [Fact]
    public void TheNetworkComingBackBringsTheOpenBaseUpToDate()
    {
      using var server = new Server();
      using var app = new App(OwnBase(server.Address));
      // The warehouse name comes from the server's copy of the base. "Нет" dismisses the question
      // shown over the form.
      app.WaitFor("Склад: Центральный склад").WaitFor("[Больше не спрашивать]").Send("tap Нет");
      var file = Path.Combine(server.Root, Base, "Configuration.xml");
      // Editing the server's configuration is the change the connectivity broadcast is expected to
      // fetch.
      File.WriteAllText(file, File.ReadAllText(file).Replace("Центральный склад", "Новый склад"));
      app.Send("broadcast android.net.conn.CONNECTIVITY_CHANGE");
      var local = Path.Combine(app.Sdcard, "Documents", Base, "Configuration.xml");
      // The exchange runs in the background, so the local copy is polled with 20 as the wait
      // argument.
      App.Eventually(() => App.Read(local).Contains("Новый склад"), "the exchange brings the base up to date", 20);
      app.Send("tap Выйти из пользователя").WaitFor("Склад: Новый склад");
    }

    [Fact]
    public void TheLogGoesUnderTheAppsFolderWithTheBuildWhenDebugIsOn()
    {
      // The settings text is the android element with debug="true". The home press adds
      // MainApp.Pause() to the log.
      using var app = new App(OwnBase("", "<android debug=\"true\"/>"));
      app.WaitFor("# Главное меню").Send("home").WaitFor("[exit] 0");
      var log = string.Concat(Directory.GetFiles(Path.Combine(app.Sdcard, "Log"), "log*.txt").Select(File.ReadAllText));
      Assert.Contains("Android.OS.Build:", log);
      Assert.Contains("\tManufacturer = ", log);
      Assert.Contains("MainApp.Pause()", log);
    }
  }
}
