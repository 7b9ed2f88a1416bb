/*
 * Sends each message to Android logcat under the tag "Alnotor". After Initialize has set a folder,
 * it also appends the message with a timestamp to log.txt in that folder. All Write overloads end
 * in Write(string, Exception). Shutdown sets Folder to null under the same lock that file writes
 * hold, so file output stops between two writes, never during one. LogCat and LogCatDiag go only
 * to logcat, under the caller's tag.
 */
using System;
using System.IO;

namespace Alnotor
{
  /// <summary>Журнал: logcat всегда, файл log.txt в папке журнала после Initialize.</summary>
  public static class Log
  {
    public enum LogType
    {
      Extended,
      Maximal
    }

    internal static readonly object Sync = new object();

    public static string Folder { get; private set; }

    public static void Initialize(string logFolder)
    {
      // The folder is created before Folder is set, so if creation throws, file logging stays off.
      Directory.CreateDirectory(logFolder);
      Folder = logFolder;
    }

    public static void Shutdown()
    {
      lock (Sync)
        Folder = null;
    }

    public static void Write(string message)
    {
      Write(message, (Exception)null);
    }

    public static void Write(Exception ex)
    {
      Write(null, ex);
    }

    public static void Write(string message, LogType type)
    {
      Write(message, null);
    }

    public static void Write(string message, Exception ex, LogType type)
    {
      Write(message, ex);
    }

    public static void Write(string message, Exception ex)
    {
      // With message "Saved" and no exception the text is "Saved"; with both it is "Saved " plus
      // ex.ToString(); with only an exception it is the exception's text.
      var text = message == null ? ex?.ToString() : ex == null ? message : message + " " + ex;
      global::Android.Util.Log.Info("Alnotor", text);
      lock (Sync)
      {
        // Checked inside the lock, so a concurrent Shutdown cannot clear Folder between this test
        // and the append.
        if (Folder == null)
          return;
        try
        {
          File.AppendAllText(Path.Combine(Folder, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + "\n");
        }
        catch (Exception)
        {
          // журнал не должен ронять приложение
        }
      }
    }

    public static void LogCat(string message, string tag)
    {
      global::Android.Util.Log.Info(tag, message);
    }

    public static void LogCatDiag(string message, string tag)
    {
      global::Android.Util.Log.Debug(tag, message);
    }
  }
}
