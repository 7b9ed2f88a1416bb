/*
 * Login form with two modes. With IsForceAuth set, it only records a typed name and password in
 * ForceAuthUser and ForceAuthPwd and closes without checking them. MainApp.SelectApp checks them
 * later, and TryForceAuthSecondLogin then makes that user current. Otherwise it lists the users
 * and asks for the chosen user's password, or logs in at once when a scanned barcode equals a
 * user's Barcode. A successful login stores the user in Session["currentUser"] and closes the
 * form. The scan handler is attached in OnLoad and removed in OnClosed.
 */
using System.Linq;
using Alnotor.Barcoding;
using Alnotor.CompactForms;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Вход: пользователь из списка и пароль, или штрихкод пользователя; при принудительной авторизации — имя и пароль.</summary>
  public class BarcodeLoginForm : Form
  {
    private bool _askingPassword;

    public static bool IsForceAuth { get; set; }
    public static string ForceAuthPwd { get; private set; }
    public static string ForceAuthUser { get; private set; }

    protected override bool UsesScanner
    {
      get { return true; }
    }

    protected override void OnLoad()
    {
      // Cleared first, so closing the form without a login leaves no current user.
      FormStack.Session["currentUser"] = null;
      if (IsForceAuth) // заголовок остаётся заданным BaseForm: бренд или "Авторизация"
      {
        var name = AddEdit(LR.Get("Пользователь:"));
        var password = AddEdit(LR.Get("Пароль:"), true);
        AddButton(LR.Get("Войти"), () =>
        {
          ForceAuthUser = name.Text;
          ForceAuthPwd = password.Text;
          Close();
        });
        return;
      }
      Text = LR.Get("Вход");
      FormStack.OwnerForm.BarcodeSender.Scan += OnScan;
      ShowUsers();
    }

    protected override void OnClosed()
    {
      FormStack.OwnerForm.BarcodeSender.Scan -= OnScan;
    }

    private void ShowUsers()
    {
      _askingPassword = false;
      View.RemoveAllViews();
      foreach (var user in Environment.Users)
        AddListItem(user.Name, () => AskPassword(user));
    }

    private void AskPassword(User user)
    {
      _askingPassword = true;
      View.RemoveAllViews();
      AddText(user.Name);
      var password = AddEdit(LR.Get("Пароль:"), true);
      AddButton(LR.Get("Войти"), () =>
      {
        // A wrong password empties the field and keeps the password view open for another try.
        if (user.CheckPassword(password.Text))
          LogIn(user);
        else
        {
          password.Text = "";
          MessageBox.Show(LR.Get("Неверный пароль."));
        }
      });
    }

    private void LogIn(User user)
    {
      FormStack.Session["currentUser"] = user;
      Close();
    }

    private void OnScan(object sender, ScanEventArgs e)
    {
      FormStack.InvokeIfNeeded(() =>
      {
        var user = Environment.Users.FirstOrDefault(u => u.Barcode == e.BarcodeData);
        // Scans are ignored while another form, such as a message box, is active above this one.
        if (user != null && FormStack.ActiveForm == this)
          LogIn(user);
      }, false);
    }

    protected override void OnBack()
    {
      // Back from the password view returns to the user list; Back from the list closes with no
      // user set.
      if (_askingPassword)
        ShowUsers();
      else
        Close();
    }

    /// <summary>Повторный вход пользователя, прошедшего принудительную авторизацию.</summary>
    public static bool TryForceAuthSecondLogin()
    {
      // Matches by name only and does no password check of its own.
      var user = IsForceAuth ? Environment.Users.FirstOrDefault(u => u.Name == ForceAuthUser) : null;
      if (user == null)
        return false;
      FormStack.Session["currentUser"] = user;
      IsForceAuth = false;
      // Clearing the flag and credentials makes a second call return false.
      ForceAuthUser = ForceAuthPwd = null;
      return true;
    }

    /// <summary>Автоматический вход пользователя из настройки AutoLoginUserId.</summary>
    public static bool TryAutologin()
    {
      var user = Environment.Users.FindById(MainApp.Configuration.AppSettings["AutoLoginUserId"]);
      // Returns false when the setting matches no user, leaving the session unchanged.
      if (user == null)
        return false;
      FormStack.Session["currentUser"] = user;
      return true;
    }
  }
}
