// Stand-in for the Android system: the phone a start runs on (device folder, screen, input, activity stack, broadcasts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
  /// <summary>What a start gives the phone: maker, model, SDK, device folder, screen, the launching intent or a boot.</summary>
  public sealed class DeviceOptions
  {
    public string Manufacturer { get; set; } = "google";
    public string Model { get; set; } = "pixel 4";
    public int Sdk { get; set; } = 28;
    public string Folder { get; set; } = "device";
    public int Width { get; set; } = 1080;
    public int Height { get; set; } = 2280;
    public int Dpi { get; set; } = 440;
    public Intent Intent { get; set; }
    public bool Boot { get; set; }
  }

  /// <summary>The phone: Run loops the main thread; the input calls are safe from any thread and wait up to 10 s for their target.</summary>
  public static class Device
  {
    sealed class Ask
    {
      public Activity Activity;
      public int Code;
      public string[] Names;
      public Permission[] Results;
      public Queue<int> Open;
    }

    sealed class Windows : Java.Lang.Object, IWindowManager
    {
      public Display DefaultDisplay { get; } = new Display();
    }

    sealed class StatusBar : Java.Lang.Object
    {
      Java.Lang.Object getService() => new StatusBarService();
    }

    sealed class StatusBarService : Java.Lang.Object
    {
      public void setHardKeyboardEnabled(Java.Lang.Boolean enabled) => Print("[keyboard] hard keyboard enabled=" + enabled);
    }

    /// <summary>Default shared preferences in Android's own XML format, written on Commit/Apply.</summary>
    sealed class Prefs : Java.Lang.Object, ISharedPreferences
    {
      sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
      {
        readonly Prefs prefs;
        readonly Dictionary<string, object> changes = new Dictionary<string, object>();
        public Editor(Prefs owner) { prefs = owner; }
        public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
        public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

        ISharedPreferencesEditor Put(string key, object value)
        {
          changes[key] = value;
          return this;
        }

        /// <summary>
        /// Changes are merged and written to the file synchronously, and Commit always returns
        /// true. Android returns false when the write fails.
        /// </summary>
        public bool Commit()
        {
          lock (prefs.map)
          {
            foreach (var c in changes)
              prefs.map[c.Key] = c.Value;
            WriteMap(prefs.path, prefs.map);
          }
          return true;
        }
      }

      readonly string path;
      readonly Dictionary<string, object> map;

      public Prefs(string file)
      {
        path = file;
        map = ReadMap(file);
      }

      /// <summary>
      /// A value stored under another type gives the default here. Android's getters throw
      /// ClassCastException on a type mismatch.
      /// </summary>
      T Get<T>(string key, T def)
      {
        lock (map)
          return map.TryGetValue(key, out var v) && v is T t ? t : def;
      }

      public bool Contains(string key) => Get<object>(key, null) != null;
      public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
      public int GetInt(string key, int defValue) => Get(key, defValue);
      public string GetString(string key, string defValue) => Get(key, defValue);
      public ISharedPreferencesEditor Edit() => new Editor(this);
    }

    internal static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
    internal static readonly IWindowManager WindowManager = new Windows();
    internal static readonly Dictionary<string, string> Values = new Dictionary<string, string>();
    static readonly Dictionary<int, string> names = new Dictionary<int, string>();
    static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
    static readonly List<Activity> stack = new List<Activity>();
    static readonly List<(Context C, BroadcastReceiver R, IntentFilter F)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
    static readonly HashSet<string> running = new HashSet<string>();
    static readonly List<string> logcat = new List<string>();
    static System.Type[] types = new System.Type[0];
    static System.Type launcher;
    static Bundle saved;
    static Ask ask;
    static string screen;
    static int exiting;
    internal static DeviceOptions Options { get; private set; } = new DeviceOptions();
    internal static int Width = 1080, Height = 2280;
    internal static float Density => Options.Dpi / 160f;
    internal static string Package, VersionName, Serial, AppDir;
    internal static XElement ManifestXml, DeviceXml = new XElement("device");
    internal static ISharedPreferences Preferences;
    internal static volatile bool Dirty;
    internal static View Focus;
    internal static Activity Top => Snap(stack).LastOrDefault();
    internal static Content.Res.Configuration Configuration => new Content.Res.Configuration
    {
      Orientation = Width > Height ? Content.Res.Orientation.Landscape : Content.Res.Orientation.Portrait
    };

    static string Sys(string name) => Path.Combine(Options.Folder, "system", name);
    static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    static T[] Snap<T>(List<T> list)
    {
      lock (list)
        return list.ToArray();
    }

    /// <summary>Sets the phone up, starts the launcher activity (or delivers BOOT_COMPLETED) and runs the main thread; never returns.</summary>
    public static void Run(DeviceOptions options)
    {
      Options = options;
      options.Folder = Path.GetFullPath(options.Folder);
      (Width, Height) = (options.Width, options.Height);
      foreach (var d in new[] { "sdcard", "data/shared_prefs", "system" })
        Directory.CreateDirectory(Path.Combine(options.Folder, d));
      Assembly Load(string file)
      {
        try
        {
          return Assembly.Load(AssemblyName.GetAssemblyName(file));
        }
        catch (Exception)
        {
          return null; // not an assembly of this runtime (e.g. a test adapter)
        }
      }
      launcher = Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Select(Load)
        .Where(a => a != null && a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android")).SelectMany(a => a.GetTypes())
        .First(t => t.IsSubclassOf(typeof(Activity)) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
      var app = launcher.Assembly;
      types = app.GetTypes();
      AppDir = Path.GetDirectoryName(app.Location);
      ManifestXml = XElement.Load(Path.Combine(AppDir, "AndroidManifest.xml"));
      Package = (string)ManifestXml.Attribute("package");
      VersionName = (string)ManifestXml.Attribute(A + "versionName");
      foreach (var n in app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName).GetNestedTypes())
        foreach (var f in n.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
        {
          var key = (n.Name == "Dimension" ? "dimen" : n.Name == "Animation" ? "anim" : n.Name.ToLowerInvariant()) + "/" + f.Name;
          ids[key] = (int)f.GetRawConstantValue();
          names[ids[key]] = key;
        }
      var values = Path.Combine(AppDir, "Resources", "values");
      foreach (var e in Directory.Exists(values) ? Directory.GetFiles(values, "*.xml").SelectMany(f => XElement.Load(f).Elements()) : new XElement[0])
        Values[e.Name.LocalName + "/" + (string)e.Attribute("name")] = e.Value;
      if (File.Exists(Sys("device.xml")))
        DeviceXml = XElement.Load(Sys("device.xml"));
      Serial = (string)DeviceXml.Attribute("serial");
      if (Serial == null)
      {
        DeviceXml.SetAttributeValue("serial", Serial = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant());
        DeviceXml.Save(Sys("device.xml"));
      }
      if (File.Exists(Sys("state.xml")))
      {
        saved = new Bundle(ReadMap(Sys("state.xml")));
        File.Delete(Sys("state.xml"));
      }
      Preferences = new Prefs(Path.Combine(options.Folder, "data", "shared_prefs", Package + "_preferences.xml"));
      if (options.Boot)
        Looper.MainLooper.Post(() => Deliver(new Intent(Intent.ActionBootCompleted)));
      else
        StartActivity((options.Intent ?? new Intent(Intent.ActionMain)).SetComponent(new ComponentName(launcher)));
      Looper.MainLooper.Run();
    }

    /// <summary>Answers the permission prompt, else clicks the topmost Button/clickable text equal to `text`, else touches the topmost text containing it.</summary>
    public static bool Tap(string text) => Input(text, () =>
    {
      if (ask != null)
      {
        if (!Same(text, "Allow") && !Same(text, "Deny"))
          return false;
        Answer(Same(text, "Allow"));
        return true;
      }
      var a = Top;
      var shown = Shown(a);
      var button = shown.LastOrDefault(v => v is TextView t && (v.Clickable || v is Button) && Same(t.Text.Trim(), text.Trim()));
      if (button != null)
        return Later(() => button.PerformClick());
      var hit = shown.LastOrDefault(v => v is TextView t && v.H > 0 && (t.Text == "" ? t.Hint ?? "" : t.Text).Contains(text, StringComparison.OrdinalIgnoreCase));
      if (hit == null)
        return false;
      float x = hit.X + hit.W / 2f, y = hit.Y + hit.H / 2f;
      return Later(() =>
      {
        a.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, x, y));
        a.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, x, y));
      });
    });

    /// <summary>Types into the focused edit field, else the first visible one.</summary>
    public static bool Type(string text) => Input("edit field", () =>
    {
      var shown = ask == null ? Shown(Top).OfType<EditText>() : new EditText[0];
      var e = shown.FirstOrDefault(v => v.IsFocused) ?? shown.FirstOrDefault();
      if (e == null)
        return false;
      e.RequestFocus();
      e.Text += text;
      return true;
    });

    /// <summary>Key down and up through the top activity's DispatchKeyEvent.</summary>
    public static bool Key(Keycode code) => Input("activity", () =>
    {
      var a = Top;
      return a != null && Later(() =>
      {
        var t = System.Environment.TickCount64;
        a.DispatchKeyEvent(new KeyEvent(t, t, KeyEventActions.Down, code, 0));
        a.DispatchKeyEvent(new KeyEvent(t, System.Environment.TickCount64, KeyEventActions.Up, code, 0));
      });
    });

    public static bool Back() => Key(Keycode.Back);
    public static void Rotate() => Later(() => Turn(Width <= Height));
    public static void Broadcast(Intent intent) => Later(() => Deliver(intent));
    /// <summary>The user leaves the app (it pauses) and ends it.</summary>
    public static void Quit() => Later(() =>
    {
      Top?.Pause();
      Exit(0);
    });

    /// <summary>Pauses the top activity, saves the bottom one's instance state into system/state.xml and exits 0.</summary>
    public static void Home() => Later(() =>
    {
      var state = new Bundle();
      Top?.Pause();
      Snap(stack).FirstOrDefault()?.Save(state);
      WriteMap(Sys("state.xml"), state.Map);
      Exit(0);
    });

    static bool Input(string what, Func<bool> action)
    {
      for (var end = DateTime.UtcNow.AddSeconds(10); !OnMain(action); Thread.Sleep(100))
        if (DateTime.UtcNow > end)
        {
          Print("[input] not found: " + what);
          return false;
        }
      return true;
    }

    /// <summary>The user's action runs as a message of its own: the input goes on while a message box it opens waits for an answer.</summary>
    static bool Later(Action action)
    {
      Looper.MainLooper.Post(action);
      return true;
    }

    static bool OnMain(Func<bool> action)
    {
      if (Looper.MyLooper() != null)
        return action();
      var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
      Looper.MainLooper.Post(() =>
      {
        var r = true;
        try
        {
          r = action();
        }
        finally
        {
          done.TrySetResult(r);
        }
      });
      return done.Task.Result;
    }

    internal static void Print(string text)
    {
      lock (Console.Out)
      {
        Console.Out.WriteLine(text);
        Console.Out.Flush();
      }
    }

    internal static void Exit(int status)
    {
      if (Interlocked.Exchange(ref exiting, 1) == 0)
      {
        Print("[exit] " + status);
        System.Environment.Exit(status);
      }
      Thread.Sleep(Timeout.Infinite);
    }

    internal static int Logcat(char level, string tag, string msg)
    {
      var e = $"[ {DateTime.Now:MM-dd HH:mm:ss.fff} {System.Environment.ProcessId,5}:{System.Environment.CurrentManagedThreadId,5} {level}/{tag} ]\n{msg}\n";
      lock (logcat)
      {
        logcat.Add(e);
        // The buffer keeps the newest 5000 entries. Android's log buffers are limited by size in
        // bytes.
        if (logcat.Count > 5000)
          logcat.RemoveAt(0);
      }
      return e.Length;
    }

    internal static string LogcatText() => string.Join("\n", Snap(logcat));

    /// <summary>
    /// Only these four names give an object. Every other service name, such as the telephony or
    /// location service, gives null here, while Android returns its manager.
    /// </summary>
    internal static Java.Lang.Object Service(string name) => name switch
    {
      Context.AlarmService => new AlarmManager(),
      Context.DevicePolicyService => new App.Admin.DevicePolicyManager(),
      Context.WifiService => new Net.Wifi.WifiManager(),
      "statusbar" => new StatusBar(),
      _ => null
    };

    internal static string ResName(int id) => names.TryGetValue(id, out var n) ? n : throw new Resources.NotFoundException(id);
    internal static int ResId(string key) => ids.TryGetValue(key, out var id) ? id : -1;
    internal static string Value(int id) => Values.TryGetValue(ResName(id), out var v) ? v : throw new Resources.NotFoundException(id);

    /// <summary>
    /// Element types other than boolean, int and long, such as float or set, are read as the
    /// element's inner text. Android parses each by its element type.
    /// </summary>
    static Dictionary<string, object> ReadMap(string path) => !File.Exists(path) ? new Dictionary<string, object>()
      : XElement.Load(path).Elements().ToDictionary(e => (string)e.Attribute("name"), e => e.Name.LocalName switch
      {
        "boolean" => (bool)e.Attribute("value"),
        "int" => (int)e.Attribute("value"),
        "long" => (long)e.Attribute("value"),
        _ => (object)e.Value
      });

    static void WriteMap(string path, Dictionary<string, object> map) => new XElement("map", map.Select(p => p.Value is string || p.Value == null
      ? new XElement("string", new XAttribute("name", p.Key), p.Value)
      : new XElement(p.Value is bool ? "boolean" : p.Value is int ? "int" : "long", new XAttribute("name", p.Key), new XAttribute("value", p.Value)))).Save(path);

    static bool Declared(string permission) => ManifestXml.Elements("uses-permission").Any(e => (string)e.Attribute(A + "name") == permission);

    internal static Permission Check(string permission) => Declared(permission)
      && (Options.Sdk < 23 || DeviceXml.Elements("permission").Any(e => (string)e.Attribute("name") == permission)) ? Permission.Granted : Permission.Denied;

    /// <summary>
    /// The prompt is a printed line answered through Tap, one denied permission at a time, and an
    /// allowed permission is kept in device.xml. A permission the manifest does not declare is
    /// denied without a prompt, as on Android.
    /// </summary>
    internal static void RequestPermissions(Activity a, string[] permissions, int code) => Looper.MainLooper.Post(() =>
    {
      var r = permissions.Select(Check).ToArray();
      ask = new Ask
      {
        Activity = a,
        Code = code,
        Names = permissions,
        Results = r,
        Open = new Queue<int>(Enumerable.Range(0, r.Length).Where(i => r[i] == Permission.Denied && Declared(permissions[i])))
      };
      Prompt();
    });

    static void Prompt()
    {
      if (ask.Open.Count > 0)
      {
        Print("[permission] " + ask.Names[ask.Open.Peek()] + "  [Allow] [Deny]");
        return;
      }
      var done = ask;
      ask = null;
      done.Activity.OnRequestPermissionsResult(done.Code, done.Names, done.Results);
    }

    static void Answer(bool allow)
    {
      var i = ask.Open.Dequeue();
      if (allow)
      {
        ask.Results[i] = Permission.Granted;
        DeviceXml.Add(new XElement("permission", new XAttribute("name", ask.Names[i])));
        DeviceXml.Save(Sys("device.xml"));
      }
      Prompt();
    }

    internal static string JavaName(System.Type t) =>
      t.GetCustomAttribute<ActivityAttribute>()?.Name ?? t.GetCustomAttribute<BroadcastReceiverAttribute>()?.Name ?? t.FullName;

    static System.Type Find(ComponentName c, System.Type kind) => c == null || c.PackageName != Package ? null
      : c.Type != null ? (c.Type.IsSubclassOf(kind) ? c.Type : null) : types.FirstOrDefault(t => t.IsSubclassOf(kind) && JavaName(t) == c.ClassName);

    /// <summary>An app activity is created on the main thread; any other intent is printed.</summary>
    internal static void StartActivity(Intent intent)
    {
      var t = Find(intent.Component, typeof(Activity));
      if (t == null)
      {
        Print("[intent] " + intent.Line());
        return;
      }
      Looper.MainLooper.Post(() =>
      {
        Top?.Pause();
        // Every start creates a new activity on top of the stack, and flags such as SingleTop and
        // NewTask are ignored. Android reuses a SingleTop activity already on top and calls its
        // OnNewIntent.
        var a = (Activity)Activator.CreateInstance(t);
        a.Intent = intent;
        lock (stack)
          stack.Add(a);
        Changed();
        a.Create(t == launcher ? Interlocked.Exchange(ref saved, null) : null);
      });
    }

    internal static void Destroy(Activity a)
    {
      var top = Top == a;
      a.Destroy();
      lock (stack)
        stack.Remove(a);
      Changed();
      // When the last activity is gone, the process ends with status 0. Android keeps the process
      // until the system reclaims it.
      if (Top == null)
        Looper.MainLooper.Post(() =>
        {
          if (Top == null)
            Exit(0);
        });
      else if (top && !Top.Resumed)
        Top.Resume();
    }

    internal static void Orientation(ScreenOrientation o)
    {
      Print("[orientation] " + o);
      var land = o == ScreenOrientation.Landscape || o == ScreenOrientation.SensorLandscape || o == ScreenOrientation.ReverseLandscape;
      if (land || o == ScreenOrientation.Portrait)
        Looper.MainLooper.Post(() => Turn(land));
    }

    /// <summary>
    /// Rotation keeps every activity and only calls OnConfigurationChanged on each. Android
    /// destroys and recreates an activity unless it declares the changed configuration in
    /// ConfigChanges.
    /// </summary>
    static void Turn(bool land)
    {
      if (Width > Height == land)
        return;
      (Width, Height) = (Height, Width);
      foreach (var a in Snap(stack))
        a.OnConfigurationChanged(Configuration);
      Changed();
    }

    internal static void Register(Context c, BroadcastReceiver r, IntentFilter f)
    {
      lock (receivers)
        receivers.Add((c, r, f));
    }

    internal static void Unregister(BroadcastReceiver r)
    {
      lock (receivers)
        if (receivers.RemoveAll(x => x.R == r) == 0)
          throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + r);
    }

    internal static IEnumerable<System.Type> ManifestReceivers(Intent i) => types.Where(t => t.IsSubclassOf(typeof(BroadcastReceiver))
      && t.IsDefined(typeof(BroadcastReceiverAttribute)) && (i.Component != null ? t == i.Component.Type || JavaName(t) == i.Component.ClassName
        : t.GetCustomAttributes<Android.App.IntentFilterAttribute>().Any(f => f.Actions.Contains(i.Action))));

    /// <summary>To the app's registered and manifest receivers that take the action; printed when none does.</summary>
    internal static void Deliver(Intent i)
    {
      var n = 0;
      if ((i.Component?.PackageName ?? i.Package ?? Package) == Package)
      {
        // Registered receivers match on the action only. Android's filters also check categories,
        // data and type.
        foreach (var x in Snap(receivers).Where(x => i.Component == null && x.F.HasAction(i.Action)))
        {
          x.R.OnReceive(x.C, i);
          n++;
        }
        foreach (var t in ManifestReceivers(i))
        {
          ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(Application.Context, i);
          n++;
        }
      }
      if (n == 0)
        Print("[broadcast] " + i.Action + i.Extras?.Line());
    }

    /// <summary>Queued for the app's own receivers; one none of them takes leaves the app at once (it arrives even if the app ends now).</summary>
    internal static void Send(Intent i)
    {
      if ((i.Component?.PackageName ?? i.Package ?? Package) == Package && (Snap(receivers).Any(x => i.Component == null && x.F.HasAction(i.Action)) || ManifestReceivers(i).Any()))
        Looper.MainLooper.Post(() => Deliver(i));
      else
        Deliver(i);
    }

    static ServiceInfo Installed(Intent i) => i.Component == null && i.Package == null && Options.Sdk >= 21
      ? throw new Java.Lang.IllegalArgumentException("Service Intent must be explicit: " + i.Line()) : PackageManager.Services(i).FirstOrDefault();

    internal static ComponentName StartService(Intent i)
    {
      var s = Installed(i);
      if (s == null)
        return null;
      // The service's code is not run: starting only records the package/name pair and prints it.
      // Android creates the service and calls its OnCreate and OnStartCommand.
      lock (running)
        running.Add(s.PackageName + "/" + s.Name);
      Print("[service] started " + s.PackageName + "/" + s.Name);
      return new ComponentName(s.PackageName, s.Name);
    }

    internal static bool StopService(Intent i)
    {
      var s = Installed(i);
      lock (running)
        return s != null && running.Remove(s.PackageName + "/" + s.Name);
    }

    internal static void Changed() => Looper.MainLooper.Wake(() => Dirty = true);

    static List<View> Shown(Activity a)
    {
      var shown = new List<View>();
      if (a != null)
        Layout(a, shown);
      return shown;
    }

    static List<string> Layout(Activity a, List<View> shown)
    {
      var lines = new List<string> { "[screen " + a.GetType().Name + "]" };
      a.Window.DecorView.Layout(lines, shown);
      lines.Add("[end]");
      return lines;
    }

    /// <summary>The main queue is idle: prints the top activity's screen if it differs from the last one printed.</summary>
    internal static void Idle()
    {
      var a = Top;
      if (!Dirty || a == null)
        return;
      Dirty = false;
      var text = string.Join("\n", Layout(a, new List<View>()));
      if (text == screen)
        return;
      screen = text;
      Print(text);
    }

    /// <summary>Runs a main-thread message; what escapes it goes to the uncaught-exception handler.</summary>
    internal static void Dispatch(Action message)
    {
      try
      {
        message();
      }
      catch (Exception e)
      {
        var h = Java.Lang.Thread.CurrentThread().UncaughtExceptionHandler ?? Java.Lang.Thread.DefaultUncaughtExceptionHandler;
        try
        {
          if (h == null)
            throw;
          h.UncaughtException(Java.Lang.Thread.CurrentThread(), Java.Lang.Throwable.FromException(e));
        }
        catch (Exception x)
        {
          Print("[crash] " + x);
          Exit(1);
        }
      }
    }

    /// <summary>The default touch handling: an up-touch clicks the nearest clickable view at the point, or focuses an edit field.</summary>
    internal static bool Touch(Activity a, MotionEvent ev)
    {
      var up = ev.Action == MotionEventActions.Up;
      // Only the vertical position picks the view here. Android hit-tests both x and y through the
      // view tree.
      for (var v = up ? Shown(a).LastOrDefault(s => !(s is ViewGroup) && ev.RawY >= s.Y && ev.RawY < s.Y + s.H) : null; v != null; v = v.Parent as View)
      {
        if (v is EditText)
          return v.RequestFocus();
        if (v.Clickable)
          return v.PerformClick() || true;
      }
      return true;
    }
  }
}
