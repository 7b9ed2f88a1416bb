/*
 * Drives the app through scripted UI sessions and checks what it prints. Each test starts an App
 * in one of three ways: the demo device, a fresh folder seeded with files, or a device whose only
 * base is built from a Configuration.xml fragment by Base. It sends taps, typing, scans and back
 * presses, then waits for screen headings, buttons, messages, toasts and exit lines in the output.
 * The tests cover login by password or barcode, choosing a warehouse, saved state and autologin,
 * forced authorization, and start, login and exit handlers. TwoUsers and Handlers are fragments
 * shared by several tests.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Alnotor.Warehouse.Compact.Tests
{
  /// <summary>Issue 4: log in, choose a warehouse, the main form, handlers and exit.</summary>
  public class UserTests
  {
    /// <summary>Starts on a device whose only base "Тест" has the given Configuration.xml (attributes, then content).</summary>
    static App Base(string configuration) => new App(App.WithBase("t", "Тест", "<Configuration Name='Тест' " + configuration + "</Configuration>"));

    /// <summary>
    /// The first user has a Password attribute and both warehouses. The second has no password and
    /// only warehouse 1, so "Склад 2" is reachable only as the first user.
    /// </summary>
    const string TwoUsers = "<Warehouse Id='1' Name='Склад 1'/><Warehouse Id='2' Name='Склад 2'/>" +
      "<User Id='1' Name='Иван' Password='c451ce71928e4d11d6dff6b94218fea5' Warehouses='1,2'/><User Id='2' Name='Пётр' Warehouses='1'/>";

    [Fact]
    public void WrongPasswordIsSaidThenTheRightOneOrTheBarcodeLeadsToTheWarehousesAndTheMainForm()
    {
      using var app = App.Start();
      // A wrong password shows a dialog, and after OK the login screen returns with the same user
      // selected. Scanning the barcode USER001 later skips the password and goes straight to the
      // warehouse list.
      app.WaitFor("# Вход").Send("tap Администратор").WaitFor("[edit: Пароль:]")
        .Send("type 2", "tap Войти").WaitFor("Неверный пароль.").Send("tap OK")
        .WaitFor("# Вход").WaitFor("Администратор").WaitFor("[edit: Пароль:]").Send("type 1", "tap Войти")
        .WaitFor("# Выбор склада").WaitFor("[Основной склад]").WaitFor("[Магазин]").Send("tap Магазин")
        .WaitFor("# Главное меню").WaitFor("Пользователь: Администратор").WaitFor("Склад: Магазин").WaitFor("[Приход]")
        .Send("tap Выйти из пользователя").WaitFor("# Вход").WaitFor("[Кладовщик]")
        .Send("scan USER001").WaitFor("# Выбор склада").Send("tap Основной склад")
        .WaitFor("Склад: Основной склад").Send("tap Сменить базу").WaitFor("# Выбор базы").WaitFor("[Демо-база]");
    }

    [Fact]
    public void TheOnlyWarehouseIsTakenAndBackAsksBeforeExitWhichSavesTheSettings()
    {
      using var app = App.Start();
      app.WaitFor("# Вход").Send("tap Кладовщик", "tap Войти")
        .WaitFor("# Главное меню").WaitFor("Пользователь: Кладовщик").WaitFor("Склад: Основной склад")
        .Send("back").WaitFor("Выйти из программы?").Send("tap Нет").WaitFor("# Главное меню")
        .Send("tap Выход").WaitFor("[media] ").WaitFor("/Settings.xml").WaitFor("[exit] 0");
      Assert.DoesNotContain("Выбор склада", app.Output);
      Assert.Equal(0, app.ExitCode());
    }

    [Fact]
    public void QuickRunFromTheSavedStateAndAutologinDoNotAsk()
    {
      var folder = App.NewFolder();
      // A state.xml stamped with the current time holds the base, user and warehouse, so the app
      // opens directly on the main form.
      File.WriteAllText(Path.Combine(folder, "system", "state.xml"), $"<map><long name='StateTime' value='{DateTime.Now.Ticks}'/>" +
        $"<string name='AppId'>{App.Demo}</string><string name='UserId'>1</string><string name='WarehouseId'>2</string></map>");
      using (var app = new App(folder))
        app.WaitFor("# Главное меню").WaitFor("Пользователь: Администратор").WaitFor("Склад: Магазин");

      folder = App.NewFolder();
      // The second folder has no state file, only Settings.xml with AutoLoginUserId. The login
      // screen must never appear, but the warehouse list still does.
      Directory.CreateDirectory(Path.Combine(folder, "sdcard", "Alnotor"));
      File.WriteAllText(Path.Combine(folder, "sdcard", "Alnotor", "Settings.xml"), "<Settings><AppSettings AutoLoginUserId='1'/></Settings>");
      using (var app = new App(folder))
      {
        app.WaitFor("# Выбор склада").WaitFor("[Магазин]");
        Assert.DoesNotContain("# Вход", app.Output);
      }
    }

    [Fact]
    public void TheOnlyUserWithoutPasswordIsLoggedInAndWithoutWarehouseIsToldAndTheAppExits()
    {
      // The only user has no Warehouses attribute, so login is automatic. The app reports that no
      // warehouse is available and exits after OK.
      using var app = Base("><User Id='1' Name='Иван' Password='d47674ac2c7e54972b55dccb0338e717'/>");
      app.WaitFor("Для данного пользователя недоступен ни один склад.").Send("tap OK").WaitFor("[exit] 0");
      Assert.DoesNotContain("# Вход", app.Output);
    }

    [Fact]
    public void UserWithoutWarehouseChosenFromTheListIsToldBeforeTheAppExits()
    {
      using var app = Base("><User Id='1' Name='Иван' Password='d47674ac2c7e54972b55dccb0338e717' Warehouses=''/><User Id='2' Name='Пётр'/>");
      app.WaitFor("[Пётр]").Send("tap Иван", "tap Войти").WaitFor("Для данного пользователя недоступен ни один склад.");
      // The pause, followed by the NotPrinted check, shows that the app waits for OK rather than
      // exiting on its own.
      Thread.Sleep(1000);
      app.NotPrinted("[exit]").Send("tap OK").WaitFor("[exit] 0");
    }

    [Fact]
    public void ForceAuthorizationAsksNameAndPasswordUntilRightThenLogsThatUserIn()
    {
      using var app = Base("ForceAuth='true'>" + TwoUsers);
      // A rejected password gives a toast and the form stays open, so name and password are typed
      // again. The accepted pair leads to that user's warehouses.
      app.WaitFor("[edit: Пользователь:]").Send("type Иван", "tap Пароль", "type 2", "tap Войти")
        .WaitFor("[toast] Пользователю недостаточно прав для работы на устройстве")
        .Send("type Иван", "tap Пароль", "type 1", "tap Войти").WaitFor("# Выбор склада").WaitFor("[Склад 2]");
    }

    /// <summary>
    /// The start handler 's' asks and then ends the app. The group's start handler 'h' greets the
    /// user. The exit handler 'x' asks and then changes the base.
    /// </summary>
    const string Handlers = "OnStartHandler='s' OnExitHandler='x'><Warehouse Id='1' Name='Склад 1'/>" +
      "<UserGroup Id='g' Name='Кладовщики' OnStartHandler='h'/><User Id='1' Name='Иван' Group='g' Warehouses='1'/>" +
      "<Operation Name='s'><Action Type='Message' Text='Закрыть программу?'/><Action Type='EndApp'/></Operation>" +
      "<Operation Name='h'><Action Type='Message' Text='Здравствуйте!'/></Operation>" +
      "<Operation Name='x'><Action Type='Message' Text='Сменить базу?'/><Action Type='ChangeApp'/></Operation>";

    [Fact]
    public void StartLoginUserAndExitHandlersGoOnChangeTheBaseOrEndTheApp()
    {
      using (var app = Base(Handlers))
      {
        // start handler aborted: go on; the group's start operation, then the main form; the exit handler changes the base
        app.WaitFor("Закрыть программу?").Send("tap Отмена").WaitFor("Здравствуйте!").Send("tap OK")
          .WaitFor("# Главное меню").WaitFor("Пользователь: Иван").Send("tap Выход")
          .WaitFor("Сменить базу?").Send("tap OK").WaitFor("# Выбор базы").Send("tap Тест")
          // ... or, aborted, ends the app
          .WaitFor("Закрыть программу?").Send("tap Отмена").WaitFor("Здравствуйте!").Send("tap OK")
          .WaitFor("# Главное меню").Send("back").WaitFor("Выйти из программы?").Send("tap Да")
          .WaitFor("Сменить базу?").Send("tap Отмена").WaitFor("[media] ").WaitFor("/Settings.xml").WaitFor("[exit] 0");
      }
      using (var app = Base(Handlers))
      {
        // the start handler ends the app (after the exit handler)
        app.WaitFor("Закрыть программу?").Send("tap OK").WaitFor("Сменить базу?").Send("tap Отмена").WaitFor("[exit] 0");
        Assert.DoesNotContain("Главное меню", app.Output);
      }
    }

    [Fact]
    public void LoginHandlerSetsTheUserOrAbortedEndsTheApp()
    {
      using var app = Base("OnLoginHandler='l'>" + TwoUsers +
        "<Operation Name='l'><Action Type='Message' Text='Войти как Иван?'/><Action Type='SetUser' User='1'/></Operation>");
      // SetUser in the login handler picks the user without a login screen. Leaving the user runs
      // the handler again, and cancelling it ends the app.
      app.WaitFor("Войти как Иван?").Send("tap OK").WaitFor("# Выбор склада").Send("tap Склад 2")
        .WaitFor("Пользователь: Иван").WaitFor("Склад: Склад 2").Send("tap Выйти из пользователя")
        .WaitFor("Войти как Иван?").Send("tap Отмена").WaitFor("[exit] 0");
    }

    [Fact]
    public void LoginHandlerWithoutUserAsksAgainUnlessItFinishes()
    {
      // The fragment leaves Operation open, so each use appends its own closing tag.
      const string ask = "OnLoginHandler='l'>" + TwoUsers + "<Operation Name='l'><Action Type='Message' Text='Продолжить?'/>";
      using (var app = Base(ask + "</Operation>"))
        app.WaitFor("Продолжить?").Send("tap OK").WaitFor("[toast] Пользователь не выбран").Send("tap Отмена").WaitFor("[exit] 0");
      using (var app = Base(ask + "<Action Type='BackFinish'/></Operation>"))
      {
        // BackFinish ends the handler and the app exits without the toast.
        app.WaitFor("Продолжить?").Send("tap OK").WaitFor("[exit] 0");
        Assert.DoesNotContain("Пользователь не выбран", app.Output);
      }
    }
  }
}
