/*
 * Runs the app's Launch.dll under dotnet as a child process on a device folder, writes lines to
 * its stdin, and gathers its stdout and stderr into one shared buffer. Tests search that buffer
 * forward from a cursor, so WaitFor calls must follow the order in which the text is printed.
 * NewFolder or WithBase has to build the folder before an App is constructed on it. Server copies
 * stubs/server to a temp folder and serves it with python's http.server on a free loopback port,
 * for links that name 127.0.0.1. Dispose on either class kills the whole child process tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(MaxParallelThreads = 4)]

namespace Alnotor.Warehouse.Compact.Tests
{
  /// <summary>
  /// Runs the start (examples/Launch) as a user runs it: a device with its folder and launching intent,
  /// lines typed on stdin, the screens it prints.
  /// </summary>
  sealed class App : IDisposable
  {
    public const string Demo = "1195b724-85f5-4bc9-992b-92066fec71ed";
    /// <summary>
    /// This is the default content for device.xml: three permission elements, so the app starts as
    /// if the user had granted them.
    /// </summary>
    public const string Permissions = "<permission name=\"android.permission.WRITE_EXTERNAL_STORAGE\"/>" +
      "<permission name=\"android.permission.READ_PHONE_STATE\"/><permission name=\"android.permission.CAMERA\"/>";
    public readonly string Folder;
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    /// <summary>
    /// This is the index just past the last WaitFor match; WaitFor and NotPrinted only look at
    /// output from here on.
    /// </summary>
    int cursor;

    /// <summary>A new device folder whose system/device.xml holds the given content.</summary>
    public static string NewFolder(string device = Permissions)
    {
      var folder = Path.Combine(Path.GetTempPath(), "wsc-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(folder, "system"));
      // The content is inserted raw between the device tags, so callers pass XML fragments; an
      // empty string gives an empty device element.
      File.WriteAllText(Path.Combine(folder, "system", "device.xml"), "<device>" + device + "</device>");
      return folder;
    }

    /// <summary>
    /// A new device folder that knows one base, opened last: Apps.xml, Settings.xml (with the given sections) and,
    /// unless null, the base's Configuration.xml in sdcard/Alnotor/Documents/&lt;id&gt;.
    /// </summary>
    public static string WithBase(string id, string name, string configuration, string server = "", string settings = "", string device = Permissions)
    {
      var folder = NewFolder(device);
      var main = Path.Combine(folder, "sdcard", "Alnotor");
      var path = Path.Combine(main, "Documents", id);
      Directory.CreateDirectory(path);
      // Values are interpolated without escaping, so the id, name and server must not contain
      // quotes, < or &.
      File.WriteAllText(Path.Combine(main, "Apps.xml"), $"<Apps><AppInstanceInfo Id=\"{id}\" Name=\"{name}\" MSServerAddress=\"{server}\" " +
        $"ConfigurationPath=\"{path}\" DocumentsPath=\"{path}/Docs\"/></Apps>");
      File.WriteAllText(Path.Combine(main, "Settings.xml"), $"<Settings>{settings}<AppSettings LastAppId=\"{id}\"/></Settings>");
      // With a null configuration the base folder exists but holds no Configuration.xml.
      if (configuration != null)
        File.WriteAllText(Path.Combine(path, "Configuration.xml"), configuration);
      return folder;
    }

    /// <summary>Starts on a new device folder with the permissions granted.</summary>
    public static App Start(params string[] args) => new App(NewFolder(), args);

    public App(string folder, params string[] args)
    {
      Folder = folder;
      var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
      info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Launch.dll"));
      info.ArgumentList.Add("--folder");
      info.ArgumentList.Add(folder);
      foreach (var arg in args)
        info.ArgumentList.Add(arg);
      process = Process.Start(info);
      // Both streams share this handler, so stderr lines are mixed into the buffer in the order
      // they arrive. A null Data marks the end of a stream and is skipped. The lock is needed
      // because the events fire on other threads while Output reads the buffer.
      DataReceivedEventHandler read = (s, e) =>
      {
        if (e.Data != null)
          lock (output)
            output.AppendLine(e.Data);
      };
      process.OutputDataReceived += read;
      process.ErrorDataReceived += read;
      process.BeginOutputReadLine();
      process.BeginErrorReadLine();
    }

    public string Sdcard => Path.Combine(Folder, "sdcard", "Alnotor");

    public string Output
    {
      get
      {
        lock (output)
          return output.ToString();
      }
    }

    public App Send(params string[] lines)
    {
      foreach (var line in lines)
        process.StandardInput.WriteLine(line);
      // Flushing makes the child see the lines at once instead of when the writer's buffer fills.
      process.StandardInput.Flush();
      return this;
    }

    /// <summary>Waits until the text is printed after the text awaited before.</summary>
    public App WaitFor(string text, int seconds = 30)
    {
      for (var end = DateTime.UtcNow.AddSeconds(seconds); ; Thread.Sleep(50))
      {
        // The exit state is read before the output. After an exit, the parameterless WaitForExit
        // also waits for the asynchronous readers to drain, so the last search sees every line.
        bool exited = process.HasExited;
        if (exited)
          process.WaitForExit();
        var all = Output;
        // The search is ordinal and starts at the cursor. For example, with output "a[x]b[x]" and
        // the cursor at 0, the first WaitFor("[x]") matches at 1 and moves the cursor to 4; a
        // second one matches at 5 and moves it to 8.
        int n = all.IndexOf(text, cursor, StringComparison.Ordinal);
        if (n >= 0)
        {
          cursor = n + text.Length;
          return this;
        }
        // The wait fails once the process has exited without a match or the deadline has passed.
        // The message shows only the output after the cursor.
        if (exited || DateTime.UtcNow > end)
          Assert.Fail("Not printed: " + text + "\n--- output since the last match:\n" + all.Substring(cursor));
      }
    }

    /// <summary>The text is not printed after the text awaited before (by now).</summary>
    public App NotPrinted(string text)
    {
      // This checks only what has been printed so far, so text printed later still passes.
      Assert.DoesNotContain(text, Output.Substring(cursor));
      return this;
    }

    /// <summary>A file of the device as the app last wrote it ("" while missing or being written).</summary>
    public static string Read(string path)
    {
      try
      {
        // Missing files and missing folders also raise IOException subclasses, so they give "" as
        // well.
        return File.ReadAllText(path);
      }
      catch (IOException)
      {
        return "";
      }
    }

    public static void Eventually(Func<bool> condition, string what, int seconds = 10)
    {
      // The condition is checked before each 100 ms sleep, so a condition that is already true
      // returns at once.
      for (var end = DateTime.UtcNow.AddSeconds(seconds); !condition(); Thread.Sleep(100))
        Assert.True(DateTime.UtcNow < end, $"not so in {seconds} s: " + what);
    }

    public int ExitCode(int seconds = 30)
    {
      // A timeout fails with the full output. The second, unbounded wait lets the redirected
      // streams finish.
      Assert.True(process.WaitForExit(seconds * 1000), "still running:\n" + Output);
      process.WaitForExit();
      return process.ExitCode;
    }

    public void Dispose()
    {
      if (!process.HasExited)
        process.Kill(true);
      process.Dispose();
    }
  }

  /// <summary>The company server stand-in: python's http.server over a copy of stubs/server.</summary>
  sealed class Server : IDisposable
  {
    public readonly string Root = Path.Combine(Path.GetTempPath(), "wss-" + Guid.NewGuid().ToString("N"));
    public readonly int Port;
    readonly Process process;

    public Server()
    {
      var source = AppContext.BaseDirectory;
      // This walks up from the test binaries until an ancestor holds stubs/server. If none does,
      // the path becomes null at the root and Path.Combine throws.
      while (!Directory.Exists(Path.Combine(source, "stubs", "server")))
        source = Path.GetDirectoryName(source);
      source = Path.Combine(source, "stubs", "server");
      foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
      {
        var target = Path.Combine(Root, Path.GetRelativePath(source, file));
        Directory.CreateDirectory(Path.GetDirectoryName(target));
        File.Copy(file, target);
      }
      // Port 0 lets the operating system pick a free loopback port; the listener is stopped so
      // that python can bind it.
      var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
      listener.Start();
      Port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      process = Process.Start(new ProcessStartInfo("python3", $"-m http.server --bind 127.0.0.1 {Port} --directory {Root}")
      {
        RedirectStandardOutput = true,
        RedirectStandardError = true
      });
      // This polls a TCP connect every 100 ms. After 10 s the exception filter no longer matches,
      // and the SocketException leaves the constructor.
      for (var end = DateTime.UtcNow.AddSeconds(10); ; Thread.Sleep(100))
        try
        {
          using (new TcpClient("127.0.0.1", Port))
            break;
        }
        catch (SocketException) when (DateTime.UtcNow < end)
        {
        }
    }

    public string Address => "127.0.0.1:" + Port;

    public void Write(string path, string text)
    {
      var file = Path.Combine(Root, path);
      Directory.CreateDirectory(Path.GetDirectoryName(file));
      File.WriteAllText(file, text);
    }

    public void Dispose()
    {
      process.Kill(true);
      process.Dispose();
    }
  }
}
