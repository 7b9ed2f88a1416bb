// Stand-in for Android (Mono.Android + AppCompat): activities, application, alarms, device policy.
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;

namespace Android.App
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ActivityAttribute : Attribute
  {
    public string Label { get; set; }
    public bool MainLauncher { get; set; }
    public string Icon { get; set; }
    public string Name { get; set; }
    public string Theme { get; set; }
    public ConfigChanges ConfigurationChanges { get; set; }
    public SoftInput WindowSoftInputMode { get; set; }
    public bool HardwareAccelerated { get; set; }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class IntentFilterAttribute : Attribute
  {
    public IntentFilterAttribute(string[] actions) { Actions = actions; }
    public string[] Actions { get; }
    public string[] Categories { get; set; }
    public string DataScheme { get; set; }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class MetaDataAttribute : Attribute
  {
    public MetaDataAttribute(string name) { Name = name; }
    public string Name { get; }
    public string Value { get; set; }
  }

  public class Application : Context
  {
    public static Context Context { get; } = new Application();
  }

  public class Activity : Context
  {
    ScreenOrientation orientation = ScreenOrientation.Unspecified;
    internal bool Resumed;
    public Activity() { Window = new Window.Phone(this); }
    public Intent Intent { get; set; }
    public Media.Stream VolumeControlStream { get; set; }
    public IWindowManager WindowManager => Device.WindowManager;
    public Window Window { get; }
    public bool IsFinishing { get; private set; }
    public void SetContentView(View view) => Window.SetContent(view);
    public void RequestPermissions(string[] permissions, int requestCode) => Device.RequestPermissions(this, permissions, requestCode);
    public void StartLockTask() => LockTask(true);
    public void StopLockTask() => LockTask(false);

    static bool locked;

    /// <summary>The task is pinned once; pinning it again changes nothing.</summary>
    static void LockTask(bool on)
    {
      if (locked != on)
        Device.Print("[locktask] " + ((locked = on) ? "on" : "off"));
    }

    public ScreenOrientation RequestedOrientation
    {
      get => orientation;
      set
      {
        if (value == orientation)
          return;
        orientation = value;
        Device.Orientation(value);
      }
    }

    public void Finish()
    {
      if (IsFinishing)
        return;
      IsFinishing = true;
      Looper.MainLooper.Post(() => Device.Destroy(this));
    }

    /// <summary>
    /// Runs the action at once on any thread that has a looper, not only the UI thread. Android
    /// runs it inline only on the UI thread and posts it otherwise.
    /// </summary>
    public void RunOnUiThread(Action action)
    {
      if (Looper.MyLooper() != null)
        action();
      else
        Looper.MainLooper.Post(action);
    }

    protected virtual void OnCreate(Bundle savedInstanceState) { }
    protected virtual void OnStart() { }
    protected virtual void OnPostCreate(Bundle savedInstanceState) { }
    protected virtual void OnResume() { }
    protected virtual void OnPause() { }
    protected virtual void OnStop() { }
    protected virtual void OnDestroy() { }
    protected virtual void OnSaveInstanceState(Bundle outState) { }
    protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
    public virtual void OnRestoreInstanceState(Bundle savedInstanceState, PersistableBundle persistentState) { }
    public virtual void OnConfigurationChanged(Configuration newConfig) { }
    public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
    public virtual void OnBackPressed() => Finish();

    /// <summary>Performs the tap on the touched view.</summary>
    public virtual bool DispatchTouchEvent(MotionEvent ev) => Device.Touch(this, ev);

    /// <summary>
    /// Only Back is handled, calling OnBackPressed on key up, and other keys return false. Android
    /// instead passes every key to the window, its views and OnKeyDown.
    /// </summary>
    public virtual bool DispatchKeyEvent(KeyEvent e)
    {
      if (e.KeyCode != Keycode.Back)
        return false;
      if (e.Action == KeyEventActions.Up)
        OnBackPressed();
      return true;
    }

    internal void Create(Bundle state)
    {
      OnCreate(state);
      OnStart();
      if (state != null)
        OnRestoreInstanceState(state);
      OnPostCreate(state);
      Resume();
    }

    internal void Resume()
    {
      Resumed = true;
      OnResume();
    }

    internal void Pause()
    {
      if (!Resumed)
        return;
      Resumed = false;
      OnPause();
    }

    internal void Destroy()
    {
      Pause();
      OnStop();
      OnDestroy();
    }

    internal void Save(Bundle state) => OnSaveInstanceState(state);
  }

  public enum AlarmType
  {
    Rtc = 1
  }

  [Flags]
  public enum PendingIntentFlags
  {
    OneShot = 0x40000000
  }

  public sealed class PendingIntent : Java.Lang.Object
  {
    internal Intent Intent;
    /// <summary>
    /// Ignores context, requestCode and flags and always makes a new object; Android can return an
    /// existing matching PendingIntent.
    /// </summary>
    public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
  }

  public class AlarmManager : Java.Lang.Object
  {
    public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => Set(type, triggerAtMillis, operation);
    public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation) => Set(type, triggerAtMillis, operation);

    /// <summary>
    /// Only prints the alarm. Android would schedule the intent to fire at that time.
    /// </summary>
    public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
    {
      var i = operation.Intent;
      Device.Print("[alarm] at +" + Math.Round((triggerAtMillis - Java.Lang.JavaSystem.CurrentTimeMillis()) / 10.0) * 10 + " ms: "
        + (i.Action ?? i.Component?.ClassName) + i.Extras?.Line());
    }
  }
}

namespace Android.App.Admin
{
  public class DevicePolicyManager : Java.Lang.Object
  {
    public bool IsLockTaskPermitted(string pkg) => Device.DeviceXml.Elements("lockTask").Any(e => (string)e.Attribute("package") == pkg);
  }
}

namespace Android.Support.V7.App
{
  public abstract class ActionBar : Java.Lang.Object
  {
    internal sealed class OfToolbar : ActionBar;

    internal Toolbar Bar;
    public bool IsShowing => Bar.Visibility == ViewStates.Visible;
    public void Show() => Bar.Visibility = ViewStates.Visible;
    public void Hide() => Bar.Visibility = ViewStates.Gone;

    /// <summary>Pictures are not drawn by the stand-in.</summary>
    public void SetLogo(Graphics.Drawables.Drawable logo) { }

    /// <summary>The home area is the logo, which is not drawn.</summary>
    public void SetDisplayShowHomeEnabled(bool showHome) { }

    public string Title
    {
      get => Bar.Title;
      set => Bar.Title = value;
    }
  }

  /// <summary>Ties the drawer to the toolbar's navigation button, printed `[Menu]` while the indicator is enabled: a tap opens or closes the drawer.</summary>
  public class ActionBarDrawerToggle : Java.Lang.Object
  {
    readonly Android.Widget.Button button;

    public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
    {
      button = new Android.Widget.Button(activity) { Text = "Menu" };
      button.Click += (s, e) =>
      {
        if (drawerLayout.IsDrawerOpen((int)GravityFlags.Start))
          drawerLayout.CloseDrawers();
        else
          drawerLayout.OpenDrawer((int)GravityFlags.Start);
      };
      toolbar.AddView(button);
    }

    public bool DrawerIndicatorEnabled
    {
      get => button.Visibility == ViewStates.Visible;
      set => button.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
    }

    /// <summary>
    /// Does nothing here; Android's toggle syncs the indicator with the drawer's open state.
    /// </summary>
    public void SyncState() { }
    public void OnConfigurationChanged(Configuration newConfig) { }
  }

  public class AppCompatActivity : Android.App.Activity
  {
    public ActionBar SupportActionBar { get; private set; }

    public void SetSupportActionBar(Toolbar toolbar)
    {
      SupportActionBar = toolbar == null ? null : new ActionBar.OfToolbar { Bar = toolbar };
      if (toolbar != null)
        Looper.MainLooper.Post(() => OnCreateOptionsMenu(toolbar.Menu));
    }
  }
}
