// Stand-in for Android (Mono.Android): Java.Lang, Java.IO, Android.Runtime and Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.StandIn;

namespace Java.Lang
{
  public interface ICharSequence;

  public class Object : IDisposable
  {
    public Class Class => Class.FromType(GetType());
    /// <summary>
    /// This does nothing here. In Xamarin.Android, Dispose releases the object's Java peer
    /// reference.
    /// </summary>
    public void Dispose() { }
  }

  public class Throwable : System.Exception
  {
    public Throwable(string message = null, System.Exception cause = null) : base(message, cause) { }
    public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.GetType().FullName + ": " + e.Message, e);
  }

  public class IllegalArgumentException(string message) : Throwable(message);

  public class IllegalStateException(string message) : Throwable(message);

  public class ClassNotFoundException(string message) : Throwable(message);

  public sealed class Boolean : Object
  {
    readonly bool v;
    public Boolean(bool value) { v = value; }
    public bool BooleanValue() => v;
    public override string ToString() => v.ToString();
  }

  public sealed class String : Object, ICharSequence
  {
    readonly string v;
    public String(string original) { v = original; }
    public override string ToString() => v;
  }

  public sealed class Class : Object
  {
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    internal readonly System.Type Type;
    Class(System.Type t) { Type = t; }
    /// <summary>
    /// Each call makes a new Class, so two Class objects for the same type are never the same
    /// object. Java has one Class object per loaded class.
    /// </summary>
    public static Class FromType(System.Type type) => new Class(type);
    public static Class ForName(string className) => new Class(AppDomain.CurrentDomain.GetAssemblies()
      .Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null) ?? throw new ClassNotFoundException(className));
    public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes) =>
      new Reflect.Method(Type.GetMethod(name, All | BindingFlags.DeclaredOnly, null, parameterTypes.Select(c => c.Type).ToArray(), null)
        ?? throw new Throwable("java.lang.NoSuchMethodException: " + name));
    public Reflect.Method[] GetDeclaredMethods() => Type.GetMethods(All | BindingFlags.DeclaredOnly).Select(m => new Reflect.Method(m)).ToArray();
    public Reflect.Method[] GetMethods() => Type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Select(m => new Reflect.Method(m)).ToArray();
  }

  public sealed class JavaSystem
  {
    public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    public static void Exit(int status) => Device.Exit(status);
  }

  public abstract class Process : Object
  {
    public abstract int WaitFor();
  }

  public class Runtime : Object
  {
    sealed class Done : Process
    {
      /// <summary>
      /// Exec writes its file before returning, so WaitFor has nothing to wait for and always
      /// reports 0. A real logcat process runs on its own.
      /// </summary>
      public override int WaitFor() => 0;
    }

    static readonly Runtime R = new Runtime();
    public static Runtime GetRuntime() => R;

    /// <summary>Only `logcat [-d] [-v fmt] [-f PATH]` exists on this device: the log buffer goes to PATH.</summary>
    public Process Exec(string[] progArray)
    {
      if (progArray[0] != "logcat")
        throw new IO.IOException("Cannot run program \"" + progArray[0] + "\": error=2, No such file or directory");
      var f = Array.IndexOf(progArray, "-f");
      if (f > 0)
        File.WriteAllText(progArray[f + 1], Device.LogcatText());
      return new Done();
    }
  }

  public class Thread : Object
  {
    public interface IUncaughtExceptionHandler
    {
      void UncaughtException(Thread t, Throwable e);
    }

    static readonly Dictionary<System.Threading.Thread, IUncaughtExceptionHandler> handlers = new Dictionary<System.Threading.Thread, IUncaughtExceptionHandler>();
    readonly System.Threading.Thread t;
    Thread(System.Threading.Thread thread) { t = thread; }
    public static Thread CurrentThread() => new Thread(System.Threading.Thread.CurrentThread);
    public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }
    public string Name => t.Name;

    public IUncaughtExceptionHandler UncaughtExceptionHandler
    {
      get { lock (handlers) return handlers.GetValueOrDefault(t); }
      set { lock (handlers) handlers[t] = value; }
    }
  }
}

namespace Java.Lang.Reflect
{
  public sealed class Method : Object
  {
    readonly MethodInfo m;
    internal Method(MethodInfo method) { m = method; }
    public string Name => m.Name;
    public bool Accessible { get; set; }

    public Object Invoke(Object receiver, params Object[] args)
    {
      var ps = m.GetParameters();
      var a = args.Select((x, i) => x == null || ps[i].ParameterType.IsInstanceOfType(x) ? x
        : x is Boolean b ? b.BooleanValue() : (object)x.ToString()).ToArray();
      var r = m.Invoke(receiver, a);
      return r is string s ? new String(s) : r is bool v ? new Boolean(v) : (Object)r;
    }
  }
}

namespace Java.IO
{
  public class IOException(string message) : Java.Lang.Throwable(message);

  public class File : Java.Lang.Object
  {
    public File(string pathname) { AbsolutePath = Path.GetFullPath(pathname); }
    public string AbsolutePath { get; }
    public override string ToString() => AbsolutePath;
  }
}

namespace Android.Runtime
{
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class ResourceDesignerAttribute : Attribute
  {
    public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
    public string FullName { get; }
    public bool IsApplication { get; set; }
  }

  public static class ResourceIdManager
  {
    /// <summary>Library resource ids need no update: the app is the only resource package here.</summary>
    public static void UpdateIdValues() { }
  }
}

namespace Mono.Data.Sqlite
{
  public enum SQLiteConfig
  {
    Serialized = 3
  }

  public sealed class SqliteConnection
  {
    /// <summary>No SQLite engine is linked into the stand-in, so there is no threading mode to set.</summary>
    public static void SetConfig(SQLiteConfig config) { }
  }
}
