/*
 * Opens a base whose server offers an update and follows the check. It covers the question over
 * the login form, download with progress and cancelling, forced updates with a missing package,
 * "don't ask again", expired update subscriptions and plugin updates. Device prepares the folder
 * with two users so the login form stays up behind the dialogs, and optional extra packages and a
 * licence file. SlowServer is a small HTTP server on a free loopback port that feeds the package
 * slowly enough for progress and cancellation to be seen.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Alnotor.Warehouse.Compact.Tests
{
  /// <summary>Issue 6: the update check when a base with a server opens; question, download with progress, install.</summary>
  public class UpdateTests
  {
    /// <summary>
    /// The offer text implies an installed version of 3.0.0, and NoNewer names that same version.
    /// </summary>
    const string Offer = "Доступно обновление приложения с версии 3.0.0 до 99.0.0. Скачать обновление и обновить сейчас?";
    const string NoNewer = "<Update ProductName=\"Клиент\" Version=\"3.0.0\" File=\"update/app.apk\"/>";

    /// <summary>A device whose last base (two users: the login form stays up) has its server at the address.</summary>
    static string Device(string address, string device = "", string licenceUntil = null)
    {
      // The device argument combines App.Permissions with any extra packages, so plugins can look
      // installed.
      var folder = App.WithBase("u", "Склад", "<Configuration Name=\"Склад\"><Warehouse Id=\"1\" Name=\"Склад\"/>" +
        "<UserGroup Id=\"g\" Name=\"g\"/><User Id=\"1\" Name=\"Анна\" Password=\"\" Group=\"g\" Warehouses=\"1\"/>" +
        "<User Id=\"2\" Name=\"Борис\" Password=\"\" Group=\"g\" Warehouses=\"1\"/></Configuration>", address, device: App.Permissions + device);
      // SupportUntil is given as year-month-day, and the app is expected to print it as
      // day.month.year.
      if (licenceUntil != null)
        File.WriteAllText(Path.Combine(folder, "sdcard", "Alnotor", "Licenses.xml"), $"<Licenses><License Id=\"test\" SupportUntil=\"{licenceUntil}\"/></Licenses>");
      return folder;
    }

    [Fact]
    public void NewerVersionIsAskedInFrontOfTheLoginAndYesDownloadsThePackageThenInstalls()
    {
      using var server = new Server();
      using var app = new App(Device(server.Address));
      // The whole login screen is matched, with the question and its three buttons printed below
      // the users.
      app.WaitFor("# Вход\n[Menu]\n[Анна]\n[Борис]\n[Сканировать]\nОбновление {20sp}\n" + Offer + "\n[Да] {18sp}\n[Нет] {18sp}\n[Больше не спрашивать] {18sp}\n[end]")
        .Send("tap Да")
        .WaitFor("[intent] action=android.intent.action.VIEW").WaitFor("/Updates/update.apk type=application/vnd.android.package-archive");
      // The downloaded file must equal the server's package byte for byte.
      Assert.Equal(File.ReadAllBytes(Path.Combine(server.Root, "update", "app.apk")), File.ReadAllBytes(Path.Combine(app.Sdcard, "Updates", "update.apk")));
    }

    [Fact]
    public void TheDownloadShowsItsProgressAndCancellingSaysTheUpdateWasInterrupted()
    {
      // The update element names version 99.0.0, so the offer text matches the one used by the
      // other tests.
      using var server = new SlowServer("<Update ProductName=\"Клиент\" Version=\"99.0.0\" File=\"update/app.apk\"/>");
      using var app = new App(Device(server.Address));
      // 1% a tenth of a second: "1%" matches 1%, 11%, 21%... whichever the screen shows first.
      app.WaitFor(Offer).Send("tap Да").WaitFor("Скачивание обновления\n").WaitFor("1%\n[Отмена]")
        .Send("tap Отмена").WaitFor("Обновление приложения прервано.");
    }

    [Fact]
    public void ForcedUpdateSaysSoAndDownloadsOnOkAndAMissingPackageFails()
    {
      using var server = new Server();
      server.Write("update/update.xml", "<Update ProductName=\"Клиент\" Version=\"99.0.0\" File=\"update/missing.apk\" Forced=\"true\"/>");
      using var app = new App(Device(server.Address));
      // The forced update has only OK. Its package path is not on the server, so the download is
      // expected to fail.
      app.WaitFor("Будет скачано обязательное обновление приложения до версии 99.0.0.\n[OK]").Send("tap OK")
        .WaitFor("Ошибка при скачивании файла обновления приложения.");
    }

    [Fact]
    public void DontAskAgainKeepsTheNextStartQuietAboutThatVersion()
    {
      using var server = new Server();
      // The installed plugin is older than update.xml's: its question comes after the check has decided on the app.
      var folder = Device(server.Address, "<package name=\"com.alnotor.barcoding.plugin\" version=\"1.0\"/>");
      using (var app = new App(folder))
        app.WaitFor(Offer).Send("tap Больше не спрашивать", "home").WaitFor("[exit] 0");
      // "Больше не спрашивать" stores the offered version in the preferences.
      Assert.Contains("<string name=\"LastCheckUpdateVersion\">99.0.0</string>",
        File.ReadAllText(Path.Combine(folder, "data", "shared_prefs", "com.alnotor.android.MobileSMARTS.v3_preferences.xml")));
      using (var app = new App(folder))
      {
        // The second start still asks about the plugin but not about the app version already
        // declined.
        app.WaitFor("# Вход").WaitFor("Плагин сканера\n версия 99.0.0.");
        Assert.DoesNotContain("Доступно обновление приложения", app.Output);
      }
    }

    [Fact]
    public void AnEndedSubscriptionNamesItsDateInsteadOfOfferingTheDownload()
    {
      using var server = new Server();
      // Here the subscription ended before the update, so the date and a renewal note take the
      // place of the download offer.
      using (var app = new App(Device(server.Address, licenceUntil: "2020-01-31")))
        app.WaitFor("с версии 3.0.0 до 99.0.0. В то же время 31.01.2020 истек срок подписки на обновления.")
          .WaitFor("Для возможности обновления требуется продление подписки.\n[OK] {18sp}\n[end]");
      server.Write("update/update.xml", NoNewer);
      // With no newer version, the app is expected to say so and still mention the ended
      // subscription.
      using (var app = new App(Device(server.Address, licenceUntil: "2020-01-31")))
        app.WaitFor("Новая версия приложения не обнаружена.\nВ то же время срок подписки на обновления истек 31.01.2020.");
    }

    [Fact]
    public void PluginUpdatesAreOfferedOneByOneAndYesDownloadsThatOneAndStopsAsking()
    {
      using var server = new Server();
      // Both plugins are newer than the installed 1.0 ones, yet only "Плагин А" is expected,
      // because "Да" on the first offer ends the asking.
      server.Write("update/update.xml", "<Update ProductName=\"Клиент\" Version=\"3.0.0\" File=\"update/app.apk\">" +
        "<Plugin ProductName=\"Плагин А\" Package=\"a\" Version=\"1.1\" File=\"update/plugin.apk\"/>" +
        "<Plugin ProductName=\"Плагин Б\" Package=\"b\" Version=\"2.0\" File=\"update/plugin.apk\"/></Update>");
      using var app = new App(Device(server.Address, "<package name=\"a\" version=\"1.0\"/><package name=\"b\" version=\"1.0\"/>"));
      app.WaitFor("Новая версия приложения не обнаружена.").Send("tap OK").WaitFor("Доступно обновление\n Плагин А\n версия 1.1.").Send("tap Да")
        .WaitFor("[intent] action=android.intent.action.VIEW").WaitFor("type=application/vnd.android.package-archive");
      Assert.DoesNotContain("Плагин Б", app.Output);
    }

    /// <summary>Serves update.xml at once and update/app.apk slowly (100 of 10000 bytes every 100 ms); anything else is 404.</summary>
    sealed class SlowServer : IDisposable
    {
      /// <summary>
      /// Port 0 lets the system pick a free port, which Address reads back from LocalEndpoint.
      /// </summary>
      readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

      public SlowServer(string update)
      {
        listener.Start();
        // The accept loop runs until Dispose stops the listener, which makes AcceptTcpClient throw
        // SocketException. Each client is served on its own background thread.
        new Thread(() =>
        {
          try
          {
            while (true)
            {
              var client = listener.AcceptTcpClient();
              new Thread(() => Serve(client, update)) { IsBackground = true }.Start();
            }
          }
          catch (SocketException)
          {
          }
        }) { IsBackground = true }.Start();
      }

      public string Address => "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;

      static void Serve(TcpClient client, string update)
      {
        using (client)
          try
          {
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            // The request line "GET /path HTTP/1.1" gives the path as its second word. Header
            // lines are then read up to the blank line.
            var path = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            var body = Encoding.UTF8.GetBytes(update);
            bool xml = path == "/update/update.xml", apk = path == "/update/app.apk";
            // 10000 matches the 100 writes of 100 bytes below. Every other path gets an empty 404.
            var head = xml ? "200 OK\r\nContent-Length: " + body.Length : apk ? "200 OK\r\nContent-Length: 10000" : "404 Not Found\r\nContent-Length: 0";
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nConnection: close\r\n\r\n"));
            if (xml)
              stream.Write(body);
            // Sleeping after each write makes 1% arrive every tenth of a second, so the download
            // lasts about ten seconds. If the app closes the connection, the write's IOException
            // ends serving.
            for (int i = 0; apk && i < 100; i++, Thread.Sleep(100))
              stream.Write(new byte[100]);
          }
          catch (IOException)
          {
          }
      }

      /// <summary>
      /// Stopping the listener ends the accept loop. Threads still sending may go on until their
      /// writes fail.
      /// </summary>
      public void Dispose() => listener.Stop();
    }
  }
}
