/*
 * Runs the app on fresh folders and follows the very first start: an explanation and a system
 * request in turn for storage, phone-state and camera permissions, then the splash and the demo
 * base login. It also checks that denying storage ends the run with exit code 0, and that pressing
 * back before the start finishes leaves nothing that a later start reports as a crash.
 */
using Xunit;

namespace Alnotor.Warehouse.Compact.Tests
{
  /// <summary>Issue 2: the first start as a new user tries it.</summary>
  public class StartTests
  {
    [Fact]
    public void FirstStartAsksPermissionsThenShowsTheMainLayoutAndTheDemoBaseLogin()
    {
      // Here NewFolder gets "" where other tests pass App.Permissions, and the test expects every
      // permission dialog to appear.
      using var app = new App(App.NewFolder(""));
      app.WaitFor("разрешение на доступ к файлам").Send("tap OK")
        .WaitFor("[permission] android.permission.WRITE_EXTERNAL_STORAGE").Send("tap Allow")
        .WaitFor("серийного номера или IMEI").Send("tap OK")
        .WaitFor("[permission] android.permission.READ_PHONE_STATE").Send("tap Allow")
        .WaitFor("доступ к камере").Send("tap OK")
        .WaitFor("[permission] android.permission.CAMERA").Send("tap Allow")
        .WaitFor("[screen Splash]").WaitFor("...открытие базы...")
        .WaitFor("# Вход").WaitFor("[Администратор]").WaitFor("[Кладовщик]").WaitFor("[Сканировать]");
    }

    [Fact]
    public void DenyingStorageSaysSoAndFinishes()
    {
      using var app = new App(App.NewFolder(""));
      app.WaitFor("разрешение на доступ к файлам").Send("tap OK")
        .WaitFor("[permission] android.permission.WRITE_EXTERNAL_STORAGE").Send("tap Deny")
        .WaitFor("[toast] Без разрешения на доступ к файлам дальнейшая работа невозможна!")
        .WaitFor("[exit] 0");
      Assert.Equal(0, app.ExitCode());
    }

    [Fact]
    public void BackBeforeTheStartFinishesWithoutACrash()
    {
      var folder = App.NewFolder("");
      using (var app = new App(folder))
      {
        // Back is pressed while the first permission explanation is up, before any screen of the
        // start.
        app.WaitFor("разрешение на доступ к файлам").Send("back").WaitFor("[exit] 0");
        Assert.Equal(0, app.ExitCode());
      }
      // The second start on the same folder shows the permission explanation again and no crash
      // question.
      using (var app = new App(folder))
        app.WaitFor("разрешение на доступ к файлам").NotPrinted("аварийно");
    }
  }
}
