// Stand-in for Android (Mono.Android): Android.OS, Android.Util and the preference managers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.StandIn;

namespace Android.OS
{
  public enum BuildVersionCodes
  {
    JellyBean = 16,
    Kitkat = 19,
    LollipopMr1 = 22,
    Q = 29
  }

  public class Build
  {
    public static string Manufacturer => Device.Options.Manufacturer;
    public static string Model => Device.Options.Model;
    public static string Serial => Device.Serial;

    public class VERSION
    {
      static readonly string[] releases = { "4.1", "4.2", "4.3", "4.4", "4.4W", "5.0", "5.1", "6.0", "7.0", "7.1", "8.0", "8.1", "9" };
      static int Sdk => Device.Options.Sdk;
      public static BuildVersionCodes SdkInt => (BuildVersionCodes)Sdk;
      public static string Release => Sdk >= 33 ? (Sdk - 20).ToString() : Sdk >= 29 ? Math.Min(Sdk - 19, 12).ToString() : releases[Math.Max(Sdk, 16) - 16];
    }
  }

  public sealed class Bundle : Java.Lang.Object
  {
    internal readonly Dictionary<string, object> Map;
    public Bundle() { Map = new Dictionary<string, object>(); }
    internal Bundle(Dictionary<string, object> map) { Map = new Dictionary<string, object>(map); }
    T Get<T>(string key, T def) => Map.TryGetValue(key, out var v) && v is T t ? t : def;
    public bool ContainsKey(string key) => Map.ContainsKey(key);
    public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
    public string GetString(string key) => Get<string>(key, null);
    public string GetString(string key, string defaultValue) => Get(key, defaultValue);
    public long GetLong(string key) => Get(key, 0L);
    public void PutString(string key, string value) => Map[key] = value;
    public void PutLong(string key, long value) => Map[key] = value;
    internal string Line() => string.Concat(Map.Select(p => " " + p.Key + "=" + p.Value));
  }

  public sealed class PersistableBundle : Java.Lang.Object;

  /// <summary>The message queue of the main thread; Device.Run loops it.</summary>
  public sealed class Looper : Java.Lang.Object
  {
    readonly List<(long At, Action A)> queue = new List<(long, Action)>();
    internal Thread Owner;
    public static Looper MainLooper { get; } = new Looper();
    /// <summary>
    /// This gives null on any thread but the main one, since no other thread can prepare a looper
    /// here. Android returns the looper a thread prepared for itself.
    /// </summary>
    public static Looper MyLooper() => Thread.CurrentThread == MainLooper.Owner ? MainLooper : null;

    internal void Post(Action action, long delayMillis = 0)
    {
      lock (queue)
      {
        var at = System.Environment.TickCount64 + delayMillis;
        var i = queue.Count;
        while (i > 0 && queue[i - 1].At > at)
          i--;
        queue.Insert(i, (at, action));
        Monitor.PulseAll(queue);
      }
    }

    internal void Wake(Action mark)
    {
      lock (queue)
      {
        mark();
        Monitor.PulseAll(queue);
      }
    }

    /// <summary>Runs the calling (main) thread's queue; an exception that escapes a message ends it and goes to the caller, as on Android.</summary>
    public static void Loop()
    {
      while (true)
        MainLooper.Next(message => message());
    }

    /// <summary>The main thread's own loop: what escapes a message goes to the uncaught-exception handler.</summary>
    internal void Run()
    {
      Owner = Thread.CurrentThread;
      while (true)
        Next(Device.Dispatch);
    }

    void Next(Action<Action> run)
    {
      Action next = null;
      lock (queue)
      {
        var wait = queue.Count == 0 ? -1 : queue[0].At - System.Environment.TickCount64;
        if (queue.Count > 0 && wait <= 0)
        {
          next = queue[0].A;
          queue.RemoveAt(0);
        }
        else if (!Device.Dirty)
          Monitor.Wait(queue, (int)wait);
      }
      if (next != null)
        run(next);
      else
        Device.Idle();
    }
  }

  public class Handler : Java.Lang.Object
  {
    readonly Looper looper;
    public Handler() : this(Looper.MainLooper) { }
    public Handler(Looper looper) { this.looper = looper; }

    public bool Post(Action action)
    {
      // This always returns true. Android returns false when the looper is quitting.
      looper.Post(action);
      return true;
    }

    public bool PostDelayed(Action action, long delayMillis)
    {
      looper.Post(action, delayMillis);
      return true;
    }
  }

  public class Process
  {
    public static int MyPid() => System.Environment.ProcessId;

    public static void KillProcess(int pid)
    {
      // Only the own process id has an effect and any other pid is ignored. Android can also kill
      // other processes of the same app user.
      if (pid == MyPid())
        Device.Exit(0);
    }
  }

  public class Environment
  {
    public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Path.Combine(Device.Options.Folder, "sdcard"));
  }
}

namespace Android.Util
{
  public enum ComplexUnitType
  {
    Px = 0,
    Sp = 2
  }

  public enum DisplayMetricsDensity
  {
    Low = 120
  }

  public class DisplayMetrics : Java.Lang.Object
  {
    public int WidthPixels { get; internal set; }
    public int HeightPixels { get; internal set; }
    public DisplayMetricsDensity DensityDpi { get; internal set; }
    public float Density { get; internal set; }
    public float Xdpi { get; internal set; }
    public float Ydpi { get; internal set; }

    internal DisplayMetrics Fill()
    {
      WidthPixels = Device.Width;
      HeightPixels = Device.Height;
      DensityDpi = (DisplayMetricsDensity)Device.Options.Dpi;
      Xdpi = Ydpi = Device.Options.Dpi;
      Density = Device.Density;
      return this;
    }
  }

  public class TypedValue : Java.Lang.Object
  {
    public int ResourceId { get; internal set; }
  }

  /// <summary>The logcat buffer.</summary>
  public sealed class Log
  {
    public static int Debug(string tag, string msg) => Device.Logcat('D', tag, msg);
    public static int Info(string tag, string msg) => Device.Logcat('I', tag, msg);
  }
}

namespace Android.Preferences
{
  public class PreferenceManager
  {
    public static ISharedPreferences GetDefaultSharedPreferences(Context context) => Device.Preferences;
  }
}

namespace Android.Support.V7.Preferences
{
  public class PreferenceManager
  {
    public static ISharedPreferences GetDefaultSharedPreferences(Context context) => Device.Preferences;
  }
}
