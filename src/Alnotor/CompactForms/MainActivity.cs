/*
 * Base class for the app's main activity. It owns the layout FormStack shows forms in and the
 * action bar and navigation menu managers, and it leaves device specifics such as scanner, camera,
 * orientation and floating button to subclasses as abstract members. Each resume makes it
 * FormStack.CurrentActivity and writes the crash marker, and each destroy deletes the marker. Keys
 * go through RemapKey and then keyEventInternal, which offers each key in turn to the open drawer,
 * the active form and the floating button before default handling. Permission requests keep one
 * pair of callbacks until the answer arrives.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Alnotor.Barcoding;
using Alnotor.CompactForms.ActionBar;

namespace Alnotor.CompactForms
{
  /// <summary>Главная activity: держит панель форм, панель действий, разрешения и клавиши.</summary>
  public abstract class MainActivity : AppCompatActivity
  {
    /// <summary>
    /// Only results carrying this code are handled in OnRequestPermissionsResult.
    /// </summary>
    private const int PermissionRequestCode = 1;

    protected RelativeLayout _layoutMain;
    protected RelativeLayout _layout;
    protected View bottomBar;
    protected IMenu menu;
    protected View contentLayout;
    protected bool showQuickActionsMenu;
    protected ActionBarManager _actionBarManager;
    protected NavigationMenuManager _navigationMenuManager;
    protected int _resBatteryRunOut;
    protected int _resCell;
    protected int _resError;
    protected int _resIncoming;
    protected int _resBarcode;
    protected int _resRfid;
    protected int _resMessage;
    protected int _resScan;
    protected int _resCheckList;
    protected int _resCamera;
    protected int _resBtnDefault;
    protected int _resBtnFocused;
    protected int _resBtnPressed;
    protected int DemoTextShape;

    /// <summary>
    /// Callbacks of the one outstanding permission request; a new request replaces them.
    /// </summary>
    private Action _onGranted, _onDenied;

    public ActionBarManager ActionBarManager
    {
      get { return _actionBarManager; }
    }

    /// <summary>Панель, в которой FormStack показывает формы.</summary>
    internal RelativeLayout FormLayout
    {
      get { return _layout; }
    }

    /// <summary>
    /// HasCamera and IsHardScannerPresent decide in FormStack whether the floating camera button is
    /// shown.
    /// </summary>
    public abstract bool HasCamera { get; }
    public abstract void GlobalCameraClick();
    public abstract void InitGlobalCameraScannerIfNeed();
    public abstract bool IsHardScannerPresent { get; }
    public abstract void TurnOnScanner();
    public abstract void TurnOffScanner();
    public abstract bool IsTurnedOnScanner { get; }
    public abstract bool IsBluetoothScannerEnabled { get; }
    public abstract void ShowRfidPicture(int level);
    public abstract void HideRfidPicture();
    public abstract ScreenOrientation ScreenOrientationDefault { get; }
    public abstract void UpdateScreenOrientation();
    public abstract void UpdateLeftMenuConfig();
    public abstract bool LeftMenuLandscapeShowDefault { get; }
    public abstract bool? ActionBarHidingConfigured { get; }
    public abstract bool ActionBarShowDefault { get; }
    public abstract bool ActionBarHidingHardwareForced { get; }
    public abstract bool? BottomBarHidingConfigured { get; }
    public abstract ViewStates BottomBarVisibility { get; }
    public abstract string CurrentAppId { get; }
    public abstract void ShowFloatingButton();
    public abstract void HideFloatingButton();
    public abstract Drawable FloatingButtonDrawable { get; set; }
    protected abstract void RaiseFloatingButtonClickEvent();
    public abstract bool RaiseFloatingButtonClickIfScannerActive();
    public abstract void RestartApplication(int errorCode, bool crash);
    public abstract void FinishApplication(int errorCode);
    public abstract bool IsDebugging { get; }
    public abstract IBarcodeSender BarcodeSender { get; }
    public abstract void ProcessLogin();
    public abstract void DumpLogcat();
    public abstract object CreateDefaultMobileComputer();
    public abstract (string intentName, string fileName) GetMobileComputerPluginInfoIfAvailable();

    /// <summary>Шрифты стиля заданы заново; наследник пересчитывает их размеры.</summary>
    public virtual void ResetFonts(bool defaults)
    {
    }

    protected override void OnResume()
    {
      base.OnResume();
      FormStack.CurrentActivity = this;
      // Written on every resume, so the marker exists while the activity runs even after an
      // earlier OnDestroy deleted it.
      CrashDetect.CrashDetector.MarkRunning(this);
    }

    /// <summary>Activity закрыта штатно (и до запуска приложения): это не сбой.</summary>
    protected override void OnDestroy()
    {
      base.OnDestroy();
      // Deleted on every destroy, including one that is followed by recreation; the next OnResume
      // writes it again.
      CrashDetect.CrashDetector.OnApplicationClosing(this);
    }

    protected bool CheckHavePermission(string permission)
    {
      return ContextCompat.CheckSelfPermission(this, permission) == Permission.Granted;
    }

    protected void CheckAndRequestPermissions(string[] permissions, Action onGranted, Action onDenied, bool first)
    {
      // If every permission is already held, onGranted runs at once and no dialog appears; an
      // empty array also counts as all held.
      if (permissions.All(CheckHavePermission))
      {
        onGranted();
        return;
      }
      _onGranted = onGranted;
      _onDenied = onDenied;
      // The answer arrives later through OnRequestPermissionsResult.
      RequestPermissions(permissions, PermissionRequestCode);
    }

    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
    {
      base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
      if (requestCode != PermissionRequestCode)
        return;
      // Granted only when there is at least one result and all of them are granted; an empty
      // result, which Android returns when the request is interrupted, takes the denied path.
      var next = grantResults.Length > 0 && grantResults.All(r => r == Permission.Granted) ? _onGranted : _onDenied;
      // The callbacks are cleared before one runs, so a callback that starts a new request keeps
      // the new callbacks.
      _onGranted = _onDenied = null;
      next?.Invoke();
    }

    protected void ShowMessagePermission(Activity activity, string message, Action ok)
    {
      MessageBox.Show(activity, message, LR.Get("Разрешение"), MessageBoxButtons.OK, (DialogResult r) => ok());
    }

    /// <summary>Диагональ экрана в дюймах.</summary>
    protected double GetScreenSize()
    {
      FormStack.UpdateDisplayMetricsParams();
      var metrics = FormStack.DisplayMetrics;
      // Pixels divided by dots per inch give inches per side, e.g. 1080 px at 440 dpi is about
      // 2.45 in; the diagonal is the square root of the sum of the squared sides.
      double width = metrics.WidthPixels / metrics.Xdpi, height = metrics.HeightPixels / metrics.Ydpi;
      return Math.Sqrt(width * width + height * height);
    }

    /// <summary>Клавиши устройства из FormOptions становятся Enter и Escape.</summary>
    protected KeyEvent RemapKey(KeyEvent e)
    {
      var code = e.KeyCode;
      // Enter is checked first, so a key set as both EnterKey and EscapeKey becomes Enter. With
      // the default settings nothing changes.
      if (e.KeyCode == FormOptions.EnterKey)
        code = Keycode.Enter;
      else if (e.KeyCode == FormOptions.EscapeKey)
        code = Keycode.Escape;
      // A new event is built only when the code changes, keeping the times, action and repeat
      // count; otherwise the same event is returned.
      return code == e.KeyCode ? e : new KeyEvent(e.DownTime, e.EventTime, e.Action, code, e.RepeatCount);
    }

    protected bool keyEventInternal(KeyEvent e)
    {
      // Releasing Back first closes an open navigation drawer and stops there, so the form does
      // not close as well.
      if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up && _navigationMenuManager != null && _navigationMenuManager.CloseDrawer())
        return true;
      var form = FormStack.ActiveForm;
      // The active form is asked next; it consumes Back and Escape itself.
      if (form != null && form.ProcessKey(e))
        return true;
      // An unconsumed Enter release can trigger the floating button when the subclass reports an
      // active scanner.
      if (e.KeyCode == Keycode.Enter && e.Action == KeyEventActions.Up && RaiseFloatingButtonClickIfScannerActive())
        return true;
      // Whatever is left goes to AppCompatActivity's own dispatch, not back into this override.
      return base.DispatchKeyEvent(e);
    }

    public override bool DispatchKeyEvent(KeyEvent e)
    {
      // Every key is remapped before any handler sees it, so forms receive Enter and Escape for
      // the configured device keys.
      return keyEventInternal(RemapKey(e));
    }
  }
}
