/*
 * These tests cover finding, choosing and opening bases. Device builds a folder whose Apps.xml
 * lists each base with its own folder, an optional Configuration.xml and, when asked, a
 * Settings.xml naming the last base. Each test then starts App on that folder, drives it with tap,
 * type and back lines, and checks the printed screens and the files written under sdcard. The link
 * tests start the app with a VIEW intent that carries a mobilesmarts URI, and some of them serve
 * the base from a Server.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Xunit;

namespace Alnotor.Warehouse.Compact.Tests
{
  /// <summary>Issue 3: bases found, chosen, opened, and added from a scanned link.</summary>
  public class BaseTests
  {
    const string A = "aaaaaaaa-0000-0000-0000-000000000001", B = "bbbbbbbb-0000-0000-0000-000000000002";
    const string ServerBase = "16424009-0d26-4b98-97d9-ceccc1cb1935";
    /// <summary>
    /// Warehouses="1" matches the only warehouse that Config writes; the empty Password lets these
    /// users in without typing one.
    /// </summary>
    const string Ivanov = "<User Id=\"1\" Name=\"Иванов\" Password=\"\" Warehouses=\"1\"/>";
    const string Petrov = "<User Id=\"2\" Name=\"Петров\" Password=\"\" Warehouses=\"1\"/>";
    const string Sidorov = "<User Id=\"3\" Name=\"Сидоров\" Password=\"\" Warehouses=\"1\"/>";
    /// <summary>
    /// WaitFor(Splash) needs both lines, printed one right after the other.
    /// </summary>
    const string Splash = "[screen Splash]\n...открытие базы...";
    /// <summary>
    /// Each tuple is (id, name, app type, configuration). Shop's app type is shop, and the tests
    /// expect the list to leave it out.
    /// </summary>
    static readonly (string, string, string, string) BaseA = (A, "Склад А", "warehouse", Config(Ivanov + Petrov)),
      BaseB = (B, "Склад Б", "warehouse", Config(Sidorov)), Shop = ("cccccccc-0000-0000-0000-000000000003", "Магазин", "shop", Config(Sidorov));

    /// <summary>
    /// Attributes are appended to the tag name as they are, so they must start with a space, as in
    /// " ForceAuth=\"true\"".
    /// </summary>
    static string Config(string inner, string attributes = "") =>
      $"<Configuration{attributes}><Warehouse Id=\"1\" Name=\"Склад 1\"/>{inner}</Configuration>";

    /// <summary>A device that knows the bases (id, name, app type, Configuration.xml or null); lastId: the base opened last.</summary>
    static string Device(string lastId, params (string Id, string Name, string Type, string Config)[] bases)
    {
      // XElement escapes the attribute values here. A Docs folder is made for every base,
      // Configuration.xml only when Config is not null, and Settings.xml only when lastId is
      // given. For example, Device(B, BaseA, BaseB) lists two bases and sets LastAppId to B.
      var folder = App.NewFolder();
      var main = Path.Combine(folder, "sdcard", "Alnotor");
      var apps = new XElement("Apps");
      foreach (var b in bases)
      {
        var dir = Path.Combine(main, "Documents", b.Id);
        Directory.CreateDirectory(Path.Combine(dir, "Docs"));
        if (b.Config != null)
          File.WriteAllText(Path.Combine(dir, "Configuration.xml"), b.Config);
        apps.Add(new XElement("AppInstanceInfo", new XAttribute("Id", b.Id), new XAttribute("Name", b.Name), new XAttribute("AppTypeId", b.Type),
          new XAttribute("ConfigurationPath", dir), new XAttribute("DocumentsPath", Path.Combine(dir, "Docs"))));
      }
      apps.Save(Path.Combine(main, "Apps.xml"));
      if (lastId != null)
        new XElement("Settings", new XElement("AppSettings", new XAttribute("LastAppId", lastId))).Save(Path.Combine(main, "Settings.xml"));
      return folder;
    }

    static App Link(string uri) => App.Start("--action", "android.intent.action.VIEW", "--data", uri);

    [Fact]
    public void TheListOffersTheKnownBasesButFilteredOnesAndTheTappedOneOpensToItsLogin()
    {
      // With no last base and two warehouse bases, the list must show. Tapping A leads to A's
      // users, and Settings.xml then records A as the last base.
      using var app = new App(Device(null, BaseA, BaseB, Shop));
      app.WaitFor("# Выбор базы").WaitFor("[Склад А]").WaitFor("[Склад Б]").WaitFor("[end]").Send("tap Склад А")
        .WaitFor("...открытие базы...").WaitFor("# Вход").WaitFor("[Иванов]").WaitFor("[Петров]");
      // This checks the whole output, not only the text after the cursor.
      Assert.DoesNotContain("Магазин", app.Output);
      Assert.Contains($"LastAppId=\"{A}\"", File.ReadAllText(Path.Combine(app.Sdcard, "Settings.xml")));
    }

    [Fact]
    public void LeavingTheListWithNoneChosenExits()
    {
      using var app = new App(Device(null, BaseA, BaseB));
      app.WaitFor("[Склад Б]").Send("back").WaitFor("[exit] 0");
      Assert.Equal(0, app.ExitCode());
    }

    [Fact]
    public void TheOnlyUnfilteredBaseOpensWithoutAsking()
    {
      // Only one base is left after Shop is filtered out, so it opens with no list.
      using var app = new App(Device(null, BaseA, Shop));
      app.WaitFor(Splash).WaitFor("# Вход").WaitFor("[Иванов]");
      Assert.DoesNotContain("Выбор базы", app.Output);
    }

    [Fact]
    public void ABaseThatCannotBeLoadedShowsTheErrorAndOkGoesBackToTheList()
    {
      // A's configuration is cut-off XML and B has none at all. Both are expected to fail with an
      // error that returns to the list on OK.
      using var app = new App(Device(null, (A, "Склад А", "warehouse", "<Configuration"), (B, "Склад Б", "warehouse", null)));
      app.WaitFor("[Склад Б]").Send("tap Склад А").WaitFor("# Ошибка").WaitFor("Не удалось открыть базу Склад А").Send("tap OK")
        .WaitFor("# Выбор базы").WaitFor("[Склад Б]").Send("tap Склад Б").WaitFor("Не удалось открыть базу Склад Б").Send("tap OK")
        .WaitFor("# Выбор базы").WaitFor("[Склад А]");
    }

    [Fact]
    public void ABaseThatForcesAuthorizationLetsOnlyTheRightNameAndPasswordIn()
    {
      // Ivanov gets a stored password value; the steps below expect typing 2 to be refused and
      // typing 1 to be accepted.
      var ivanov = Ivanov.Replace("Password=\"\"", "Password=\"c451ce71928e4d11d6dff6b94218fea5\"");
      using var app = new App(Device(null, (A, "Склад А", "warehouse", Config(ivanov + Petrov, " ForceAuth=\"true\""))));
      app.WaitFor("# Авторизация").WaitFor("[edit: Пользователь:]").WaitFor("[edit: Пароль:]")
        .Send("type Иванов", "tap Пароль:", "type 2", "tap Войти")
        .WaitFor("[toast] Пользователю недостаточно прав для работы на устройстве").WaitFor("[edit: Пользователь:]")
        .Send("type Иванов", "tap Пароль:", "type 1", "tap Войти")
        .WaitFor("# Главное меню").WaitFor("Пользователь: Иванов");
    }

    [Fact]
    public void TheLastBaseOpensAgainAtTheNextStartAndChangingTheBaseShowsTheList()
    {
      // LastAppId is B, so Sidorov's base opens at start without the list.
      using var app = new App(Device(B, BaseA, BaseB));
      app.WaitFor(Splash).WaitFor("# Главное меню").WaitFor("Пользователь: Сидоров").Send("tap Сменить базу")
        .WaitFor("# Выбор базы").WaitFor("[Склад А]").WaitFor("[Склад Б]");
    }

    [Fact]
    public void AnExitHandlerChangingToANamedBaseOpensItWithoutTheList()
    {
      // The exit handler runs a ChangeApp action that names B, so changing the base goes straight
      // to B's main menu.
      var operation = $"<Operation Name=\"Переход\"><Action Type=\"ChangeApp\" App=\"{B}\"/></Operation>";
      using var app = new App(Device(A, (A, "Склад А", "warehouse", Config(Ivanov + operation, " OnExitHandler=\"Переход\"")), BaseB));
      app.WaitFor("Пользователь: Иванов").Send("tap Сменить базу").WaitFor("# Главное меню").WaitFor("Пользователь: Сидоров");
      Assert.DoesNotContain("Выбор базы", app.Output);
    }

    [Fact]
    public void AScannedLinkSavesTheServersBaseAndOpensItAtOnce()
    {
      using var server = new Server();
      server.Write(ServerBase + "/Configuration.xml", Config("<User Id=\"1\" Name=\"Оператор\" Password=\"\" Warehouses=\"1\"/>" +
        "<Operation Name=\"Старт\"><Action Type=\"Message\" Text=\"Начало смены\"/></Operation>", " OnStartHandler=\"Старт\""));
      // The link's path is the base id under the server root, where its Configuration.xml was just
      // written.
      using var app = Link($"mobilesmarts://{server.Address}/{ServerBase}");
      app.WaitFor(Splash).WaitFor("# Главное меню").WaitFor("Пользователь: Оператор");
      // The start handler's message is expected not to show when the base is opened from a link.
      Assert.DoesNotContain("Начало смены", app.Output);
      Assert.Contains($"Id=\"{ServerBase}\" Name=\"Склад на сервере\" AppTypeId=\"warehouse\" MSServerAddress=\"{server.Address}\"",
        File.ReadAllText(Path.Combine(app.Sdcard, "Apps.xml")));
    }

    [Fact]
    public void WhenTheMainHostIsDownTheAlternativeHostServesTheBase()
    {
      using var server = new Server();
      // The port is taken and released so that nothing listens on it. The main host refuses the
      // connection, and the app is expected to fall back to alt and store that address.
      var closed = new TcpListener(IPAddress.Loopback, 0);
      closed.Start();
      int port = ((IPEndPoint)closed.LocalEndpoint).Port;
      closed.Stop();
      using var app = Link($"mobilesmarts://127.0.0.1:{port}/{ServerBase}?alt={server.Address}");
      app.WaitFor("Пользователь: Оператор");
      Assert.Contains($"MSServerAddress=\"{server.Address}\"", File.ReadAllText(Path.Combine(app.Sdcard, "Apps.xml")));
    }

    [Fact]
    public void AMalformedLinkIsLoggedAndTheStartGoesOn()
    {
      // The base id is not a GUID. The app is expected to log the link and go on to the login
      // screen.
      using var app = Link("mobilesmarts://127.0.0.1:1/not-a-guid");
      app.WaitFor("# Вход").WaitFor("[Администратор]");
      Assert.Contains(Directory.GetFiles(Path.Combine(app.Sdcard, "Log")),
        f => File.ReadAllText(f).Contains("Неверная ссылка на базу mobilesmarts://127.0.0.1:1/not-a-guid"));
    }
  }
}
