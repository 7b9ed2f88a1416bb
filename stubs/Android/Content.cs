// Stand-in for Android (Mono.Android + support libraries): contexts, intents, packages, resources, net, media.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;
using Android.Util;

namespace Android
{
  public sealed class Manifest
  {
    public sealed class Permission
    {
      public const string Camera = "android.permission.CAMERA";
      public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
      public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
    }
  }

  public sealed class Resource
  {
    public sealed class Attribute
    {
      public const int TextColorPrimary = 16842806;
      public const int TextColorSecondary = 16842808;
    }

    public sealed class Dimension
    {
      public const int AppIconSize = 17104896;
    }
  }
}

namespace Android.Content
{
  [Flags]
  public enum ActivityFlags
  {
    GrantReadUriPermission = 1,
    NewTask = 0x10000000,
    SingleTop = 0x20000000
  }

  public class Context : Java.Lang.Object
  {
    public const string AlarmService = "alarm";
    public const string DevicePolicyService = "device_policy";
    public const string WifiService = "wifi";
    public string PackageName => Device.Package;
    public PackageManager PackageManager { get; } = new PackageManager.Installed();
    public Resources Resources => Resources.Shared;
    public Resources.Theme Theme => Resources.Shared.Theme0;
    public Context ApplicationContext => App.Application.Context;
    public Looper MainLooper => Looper.MainLooper;
    public AssetManager Assets { get; } = new AssetManager();
    public Java.IO.File FilesDir => new Java.IO.File(Path.Combine(Device.Options.Folder, "data"));
    public Java.Lang.Object GetSystemService(string name) => Device.Service(name);
    public Permission CheckSelfPermission(string permission) => Device.Check(permission);
    public void StartActivity(Intent intent) => Device.StartActivity(intent);
    public ComponentName StartService(Intent service) => Device.StartService(service);
    /// <summary>
    /// Behaves the same as StartService here. Android also expects the started service to call
    /// startForeground shortly afterwards.
    /// </summary>
    public ComponentName StartForegroundService(Intent service) => Device.StartService(service);
    public bool StopService(Intent service) => Device.StopService(service);
    public void SendBroadcast(Intent intent) => Device.Send(intent);
    /// <summary>
    /// The receiver permission is ignored, so every matching receiver gets the broadcast. Android
    /// delivers only to receivers that hold that permission.
    /// </summary>
    public void SendBroadcast(Intent intent, string receiverPermission) => SendBroadcast(intent);
    public void UnregisterReceiver(BroadcastReceiver receiver) => Device.Unregister(receiver);

    /// <summary>
    /// This always gives null, unlike Android, which returns a sticky broadcast matching the filter
    /// if one is present.
    /// </summary>
    public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
    {
      Device.Register(this, receiver, filter);
      return null;
    }
  }

  public abstract class BroadcastReceiver : Java.Lang.Object
  {
    public abstract void OnReceive(Context context, Intent intent);
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class BroadcastReceiverAttribute : Attribute
  {
    public bool Enabled { get; set; }
    public string Name { get; set; }
  }

  public sealed class ComponentName : Java.Lang.Object
  {
    internal readonly Type Type;
    public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
    internal ComponentName(Type type) : this(Device.Package, Device.JavaName(type)) { Type = type; }
    public string PackageName { get; }
    public string ClassName { get; }
    public override string ToString() => PackageName + "/" + ClassName;
  }

  public class Intent : Java.Lang.Object
  {
    public const string ActionMain = "android.intent.action.MAIN";
    public const string ActionView = "android.intent.action.VIEW";
    public const string ActionSend = "android.intent.action.SEND";
    public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
    public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
    public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
    public const string CategoryDefault = "android.intent.category.DEFAULT";
    public const string CategoryLauncher = "android.intent.category.LAUNCHER";
    public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
    public const string ExtraText = "android.intent.extra.TEXT";
    Bundle extras;

    public Intent() { }
    public Intent(string action) { Action = action; }
    public Intent(string action, Net.Uri uri) : this(action) { Data = uri; }
    public Intent(Context packageContext, Java.Lang.Class cls) : this(packageContext, cls.Type) { }
    public Intent(Context packageContext, System.Type type) { Component = new ComponentName(type); }

    public Intent(Intent o)
    {
      Action = o.Action;
      Data = o.Data;
      Type = o.Type;
      Package = o.Package;
      Component = o.Component;
      Flags = o.Flags;
      extras = o.extras == null ? null : new Bundle(o.extras.Map);
    }

    public string Action { get; set; }
    public Net.Uri Data { get; private set; }
    public string DataString => Data?.ToString();
    public string Type { get; private set; }
    public string Package { get; private set; }
    public ComponentName Component { get; private set; }
    public ActivityFlags Flags { get; private set; }
    public Bundle Extras => extras == null ? null : new Bundle(extras.Map);
    public bool HasExtra(string name) => extras?.ContainsKey(name) == true;
    public bool GetBooleanExtra(string name, bool defaultValue) => extras?.GetBoolean(name, defaultValue) ?? defaultValue;
    public string GetStringExtra(string name) => extras?.GetString(name);
    public Intent PutExtra(string name, bool value) => With(() => Put(name, value));
    public Intent PutExtra(string name, string value) => With(() => Put(name, value));
    public Intent AddFlags(ActivityFlags flags) => With(() => Flags |= flags);
    public Intent SetDataAndType(Net.Uri data, string type) => With(() => (Data, Type) = (data, type));
    public Intent SetType(string type) => With(() => Type = type);
    public Intent SetPackage(string packageName) => With(() => Package = packageName);
    public Intent SetComponent(ComponentName component) => With(() => Component = component);
    void Put(string name, object value) => (extras ??= new Bundle()).Map[name] = value;

    Intent With(Action change)
    {
      change();
      return this;
    }

    internal string Line() => "action=" + Action + (Data == null ? "" : " data=" + Data) + (Type == null ? "" : " type=" + Type)
      + (Component == null ? "" : " component=" + Component) + extras?.Line();
  }

  public class IntentFilter : Java.Lang.Object
  {
    readonly List<string> actions = new List<string>();
    public IntentFilter() { }
    public IntentFilter(string action) { actions.Add(action); }
    public void AddAction(string action) => actions.Add(action);
    public bool HasAction(string action) => actions.Contains(action);
  }

  public interface ISharedPreferences : IDisposable
  {
    bool Contains(string key);
    bool GetBoolean(string key, bool defValue);
    int GetInt(string key, int defValue);
    string GetString(string key, string defValue);
    ISharedPreferencesEditor Edit();
  }

  public interface ISharedPreferencesEditor
  {
    ISharedPreferencesEditor PutBoolean(string key, bool value);
    ISharedPreferencesEditor PutString(string key, string value);
    bool Commit();
  }
}

namespace Android.Content.PM
{
  [Flags]
  public enum ConfigChanges
  {
    Keyboard = 16,
    KeyboardHidden = 32,
    Orientation = 128,
    ScreenSize = 1024
  }

  [Flags]
  public enum PackageInfoFlags
  {
    Receivers = 2,
    Services = 4
  }

  public enum Permission
  {
    Denied = -1,
    Granted = 0
  }

  public enum ScreenOrientation
  {
    Unspecified = -1,
    Landscape = 0,
    Portrait = 1,
    Sensor = 4,
    SensorLandscape = 6,
    ReverseLandscape = 8
  }

  public class ActivityInfo : Java.Lang.Object
  {
    public string PackageName { get; internal set; }
  }

  public class ServiceInfo : Java.Lang.Object
  {
    public string Name { get; internal set; }
    public string PackageName { get; internal set; }
  }

  public class ResolveInfo : Java.Lang.Object
  {
    public ActivityInfo ActivityInfo { get; internal set; }
    public ServiceInfo ServiceInfo { get; internal set; }
  }

  public class PackageInfo : Java.Lang.Object
  {
    public string PackageName { get; internal set; }
    public string VersionName { get; internal set; }
    public ServiceInfo[] Services { get; internal set; }
  }

  /// <summary>The own app plus the packages that device.xml lists.</summary>
  public abstract class PackageManager : Java.Lang.Object
  {
    internal sealed class Installed : PackageManager;

    public class NameNotFoundException(string name) : Java.Lang.Throwable(name);

    static IEnumerable<XElement> Packages => Device.DeviceXml.Elements("package");
    /// <summary>
    /// The app's own entry always carries an empty service array, whatever flags are asked for. In
    /// Android, and here for the packages device.xml lists, the array is null without the services
    /// flag.
    /// </summary>
    static PackageInfo Own => new PackageInfo { PackageName = Device.Package, VersionName = Device.VersionName, Services = new ServiceInfo[0] };
    static ServiceInfo Service(XElement e) => new ServiceInfo { Name = (string)e.Attribute("name"), PackageName = (string)e.Parent.Attribute("name") };

    static bool Match(XElement e, Intent i)
    {
      var pkg = (string)e.Parent.Attribute("name");
      return (i.Component == null ? (string)e.Attribute("action") == i.Action : i.Component.PackageName == pkg && i.Component.ClassName == (string)e.Attribute("name"))
        && (i.Package == null || i.Package == pkg);
    }

    internal static IEnumerable<ServiceInfo> Services(Intent i) =>
      Packages.Elements("service").Where(e => (string)e.Attribute("enabled") != "false" && Match(e, i)).Select(Service);

    static PackageInfo Info(XElement p, PackageInfoFlags flags) => new PackageInfo
    {
      PackageName = (string)p.Attribute("name"),
      VersionName = (string)p.Attribute("version"),
      Services = flags.HasFlag(PackageInfoFlags.Services) ? p.Elements("service").Select(Service).ToArray() : null
    };

    /// <summary>
    /// The flags argument is ignored here, as it is by QueryIntentServices. In Android, flags
    /// change what each ResolveInfo carries.
    /// </summary>
    public IList<ResolveInfo> QueryBroadcastReceivers(Intent intent, PackageInfoFlags flags) => Packages.Elements("receiver").Where(e => Match(e, intent))
      .Select(e => new ActivityInfo { PackageName = (string)e.Parent.Attribute("name") })
      .Concat(Device.ManifestReceivers(intent).Select(t => new ActivityInfo { PackageName = Device.Package }))
      .Select(a => new ResolveInfo { ActivityInfo = a }).ToList();

    public IList<ResolveInfo> QueryIntentServices(Intent intent, PackageInfoFlags flags) =>
      Services(intent).Select(s => new ResolveInfo { ServiceInfo = s }).ToList();

    public IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags) => Packages.Select(p => Info(p, flags)).Prepend(Own).ToList();

    public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => packageName == Device.Package ? Own
      : Info(Packages.FirstOrDefault(p => (string)p.Attribute("name") == packageName) ?? throw new NameNotFoundException(packageName), flags);
  }
}

namespace Android.Content.Res
{
  public enum Orientation
  {
    Portrait = 1,
    Landscape = 2
  }

  public class ColorStateList : Java.Lang.Object;

  public sealed class Configuration : Java.Lang.Object
  {
    public Orientation Orientation { get; internal set; }
  }

  public sealed class AssetManager : Java.Lang.Object
  {
    static string Full(string path) => Path.Combine(Device.AppDir, "Assets", path);

    public Stream Open(string fileName) => File.Exists(Full(fileName)) ? File.OpenRead(Full(fileName)) : throw new Java.IO.IOException(fileName);

    public string[] List(string path) => Directory.Exists(Full(path))
      ? Directory.GetFileSystemEntries(Full(path)).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new string[0];
  }

  /// <summary>Values of Resources/values/*.xml, looked up by the ids of the app's designer class.</summary>
  public class Resources : Java.Lang.Object
  {
    public sealed class Theme : Java.Lang.Object
    {
      /// <summary>The stand-in carries no theme data, so no attribute resolves.</summary>
      public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs) => false;
    }

    public class NotFoundException(int id) : Java.Lang.Throwable("Resource ID #0x" + id.ToString("x"));

    internal static readonly Resources Shared = new Resources();
    internal readonly Theme Theme0 = new Theme();
    public DisplayMetrics DisplayMetrics => new DisplayMetrics().Fill();
    public int GetDimensionPixelSize(int id) => (int)(GetDimension(id) + 0.5f);

    public float GetDimension(int id)
    {
      if (id == Resource.Dimension.AppIconSize)
        return 48 * Device.Density;
      var v = Device.Value(id);
      var unit = v.TrimStart("0123456789.-".ToCharArray());
      var n = float.Parse(v.Substring(0, v.Length - unit.Length), System.Globalization.CultureInfo.InvariantCulture);
      // Any unit other than px is multiplied by the density, including in, mm and pt, and sp
      // ignores the font scale. Android converts in, mm and pt by xdpi and sp by the scaled
      // density.
      return unit == "px" || unit == "" ? n : n * Device.Density;
    }
  }
}

namespace Android.Net
{
  public abstract class Uri : Java.Lang.Object
  {
    sealed class Text : Uri
    {
      internal Text(string s) : base(s) { }
    }

    readonly string s;
    Uri(string s) { this.s = s; }
    public static Uri Parse(string uriString) => new Text(uriString);
    public static Uri FromFile(Java.IO.File file) => new Text("file://" + file.AbsolutePath);
    public override string ToString() => s;
  }
}

namespace Android.Net.Wifi
{
  public class WifiConfiguration : Java.Lang.Object
  {
    public string Ssid { get; set; }
    public string PreSharedKey { get; set; }
    public bool HiddenSSID { get; set; }
  }

  public class WifiManager : Java.Lang.Object
  {
    static readonly List<WifiConfiguration> networks = new List<WifiConfiguration>();
    /// <summary>
    /// This always returns true. Android reports whether the reconnect request succeeded.
    /// </summary>
    public bool Reconnect() => true;

    public int AddNetwork(WifiConfiguration config)
    {
      lock (networks)
      {
        networks.Add(config);
        return networks.Count - 1;
      }
    }

    /// <summary>
    /// disableOthers is ignored here. In Android it disables every other configured network.
    /// </summary>
    public bool EnableNetwork(int netId, bool disableOthers)
    {
      WifiConfiguration c;
      lock (networks)
        c = networks.ElementAtOrDefault(netId);
      if (c != null)
        Device.Print("[wifi] connected \"" + c.Ssid.Trim('"') + "\"");
      return c != null;
    }
  }
}

namespace Android.Media
{
  public enum Stream
  {
    Music = 3
  }

  public class MediaScannerConnection : Java.Lang.Object
  {
    public interface IOnScanCompletedListener
    {
      void OnScanCompleted(string path, Net.Uri uri);
    }

    /// <summary>
    /// The callback runs at once on the calling thread and gets a file URI. Android scans in the
    /// background and passes a media-store content URI, or null when the scan fails.
    /// </summary>
    public static void ScanFile(Content.Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
    {
      foreach (var p in paths)
      {
        Device.Print("[media] " + p);
        callback?.OnScanCompleted(p, Net.Uri.FromFile(new Java.IO.File(p)));
      }
    }
  }
}

namespace Android.Support.V4.Content
{
  public class ContextCompat
  {
    public static Permission CheckSelfPermission(Android.Content.Context context, string permission) => context.CheckSelfPermission(permission);

    /// <summary>The stand-in has no color resources.</summary>
    public static ColorStateList GetColorStateList(Android.Content.Context context, int id) => throw new Resources.NotFoundException(id);
  }

  public class FileProvider
  {
    /// <summary>
    /// The URI joins the authority and the file's absolute path directly. Android's FileProvider
    /// maps the file through the provider's path meta-data and throws for a file outside those
    /// paths.
    /// </summary>
    public static Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file) =>
      Device.ManifestXml.Descendants("provider").Any(p => ((string)p.Attribute(Device.A + "authorities"))?.Split(';').Contains(authority) == true)
        ? Net.Uri.Parse("content://" + authority + file.AbsolutePath)
        : throw new Java.Lang.IllegalArgumentException("Couldn't find meta-data for provider with authority " + authority);
  }
}

namespace Android.Telephony
{
  public class TelephonyManager : Java.Lang.Object;
}

namespace Android.Locations
{
  public class LocationManager : Java.Lang.Object;
}

namespace Android.Bluetooth
{
  public sealed class BluetoothManager : Java.Lang.Object;
}

namespace Android.Provider
{
  public sealed class Settings : Java.Lang.Object;
}

namespace Android.Security
{
  public sealed class KeyChain : Java.Lang.Object;
}
