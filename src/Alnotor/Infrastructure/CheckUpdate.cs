/*
 * Checks a server for a newer version of the app and of its plugins, and downloads packages, doing
 * both on background tasks. Check reads update/update.xml, raises UpdateAvailable or
 * UpdateUnavailable for the main app, then PluginsUpdateAvailable with the Plugin elements whose
 * installed package is older. Any failure in Check is written to the log. DownloadChunked streams
 * a file to disk in 64 KB chunks, raising DownloadProgress per chunk and DownloadComplete once at
 * the end. All events are raised on the worker thread.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Alnotor.Warehouse.Compact;

namespace Alnotor.Infrastructure
{
  /// <summary>Проверка обновлений по http://server/update/update.xml и скачивание пакетов.</summary>
  public static class CheckUpdate
  {
    public class SoftwareVersionDescription
    {
      public string ProductName { get; set; }
      public Version Version { get; set; }
      /// <summary>
      /// An absolute URL built from the server address and the element's File attribute.
      /// </summary>
      public string FilePath { get; set; }
      public bool Forced { get; set; }
      public string Package { get; set; }
    }

    public static event EventHandler UpdateAvailable;
    public static event EventHandler UpdateUnavailable;
    public static event EventHandler PluginsUpdateAvailable;
    public static event DownloadProgressChangedEventHandler DownloadProgress;
    public static event AsyncCompletedEventHandler DownloadComplete;

    // У DownloadProgressChangedEventArgs нет открытого конструктора.
    private static readonly ConstructorInfo _progressCtor =
      typeof(DownloadProgressChangedEventArgs).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0];

    public static void Check(string serverAddress)
    {
      Task.Run(() =>
      {
        try
        {
          var root = XElement.Parse(ManagerService.GetService("http://" + serverAddress).GetText("update/update.xml"));
          var app = Describe(root, serverAddress);
          // Главная activity слушает, только пока активна (экран загрузки может быть ещё впереди).
          for (int i = 0; i < 300 && UpdateAvailable == null; i++)
            Thread.Sleep(100);
          // The comparison is by Version parts, so 1.2.10 is newer than 1.2.9.
          if (app.Version > new Version(MainApp.ProgramVersion))
          {
            string skipped = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(MainApp.Context)
              .GetString("LastCheckUpdateVersion", null);
            // A forced update is always offered. Otherwise a version saved as skipped is silenced,
            // compared as text, so "1.2" and "1.2.0" count as different.
            if (app.Forced || skipped != app.Version.ToString())
              UpdateAvailable?.Invoke(app, EventArgs.Empty);
          }
          else
            UpdateUnavailable?.Invoke(null, EventArgs.Empty);
          // Plugins that are not installed give a null version and are left out, so only installed
          // and older plugins are reported.
          var plugins = root.Elements("Plugin").Select(e => Describe(e, serverAddress))
            .Where(p => InstalledVersion(p.Package) is Version v && v < p.Version).ToArray();
          if (plugins.Length > 0)
            PluginsUpdateAvailable?.Invoke(plugins, EventArgs.Empty);
        }
        catch (Exception ex)
        {
          Log.Write("CheckUpdate", ex);
        }
      });
    }

    public static void Download(string url, string filePath)
    {
      // The same download with no cancellation; like it, it returns before the transfer finishes.
      DownloadChunked(url, filePath, CancellationToken.None);
    }

    public static void DownloadChunked(string url, string filePath, CancellationToken token)
    {
      Task.Run(() =>
      {
        Exception error = null;
        bool cancelled = false;
        try
        {
          // ResponseHeadersRead lets the body be streamed to the file instead of buffered, and a
          // non-success status throws into the error path.
          using (var response = ManagerService.Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).GetAwaiter().GetResult())
          using (var src = response.EnsureSuccessStatusCode().Content.ReadAsStream())
          using (var dst = File.Create(filePath))
          {
            // Without a Content-Length the total is -1 and progress stays at 0%.
            long total = response.Content.Headers.ContentLength ?? -1, received = 0;
            var buffer = new byte[65536];
            int n;
            // Cancellation is checked before each read and stored in cancelled; a cancelled
            // download leaves the partial file.
            while (!(cancelled = token.IsCancellationRequested) && (n = src.Read(buffer, 0, buffer.Length)) > 0)
            {
              dst.Write(buffer, 0, n);
              received += n;
              // Long arithmetic keeps large files from overflowing: 32768 of 65536 bytes gives 50.
              int percent = total > 0 ? (int)(received * 100 / total) : 0;
              DownloadProgress?.Invoke(null, (DownloadProgressChangedEventArgs)_progressCtor.Invoke(new object[] { percent, null, received, total }));
            }
          }
        }
        catch (Exception ex)
        {
          // An exception after cancellation, such as the token stopping the request, is reported
          // as cancelled with no error.
          cancelled = token.IsCancellationRequested;
          if (!cancelled)
            error = ex;
        }
        // Raised exactly once per download, whether it succeeded, failed or was cancelled.
        DownloadComplete?.Invoke(null, new AsyncCompletedEventArgs(error, cancelled, null));
      });
    }

    private static SoftwareVersionDescription Describe(XElement e, string serverAddress)
    {
      // A missing Version attribute makes new Version throw, which fails the whole check. A
      // missing Forced attribute counts as false.
      return new SoftwareVersionDescription
      {
        ProductName = (string)e.Attribute("ProductName"),
        Version = new Version((string)e.Attribute("Version")),
        FilePath = "http://" + serverAddress + "/" + (string)e.Attribute("File"),
        Forced = (bool?)e.Attribute("Forced") ?? false,
        Package = (string)e.Attribute("Package")
      };
    }

    private static Version InstalledVersion(string package)
    {
      try
      {
        // A package that is not installed or has an unparsable VersionName throws, which is caught
        // and returns null.
        return new Version(MainApp.Context.PackageManager.GetPackageInfo(package, 0).VersionName);
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
