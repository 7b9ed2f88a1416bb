/*
 * Detects an abnormal end by a marker file named "running" in the app's files folder. The main
 * activity writes the marker on resume and deletes it on destroy, so a marker found at the next
 * start means the process ended without a normal close. IsCrashedPreviously must be read before
 * anything rewrites the marker, because it sets the marker itself. AskAndSendCrashLogsIfNeed asks
 * the user, optionally shares the log folder, and raises the completion event whatever the answer.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;

namespace Alnotor.CompactForms.CrashDetect
{
  /// <summary>Распознаёт аварийное завершение по файлу-метке "running" и предлагает отправить журналы.</summary>
  public static class CrashDetector
  {
    /// <summary>sender — Bundle, переданный в AskAndSendCrashLogsIfNeed.</summary>
    public static event EventHandler CrashLogsSendingCompleteOrCanceled;

    private static string Marker(Context context)
    {
      return Path.Combine(context.FilesDir.AbsolutePath, "running");
    }

    /// <summary>Была ли метка от прошлого запуска; ставит её для текущего.</summary>
    public static bool IsCrashedPreviously(Context context)
    {
      bool crashed = File.Exists(Marker(context));
      MarkRunning(context);
      return crashed;
    }

    /// <summary>Приложение работает: метка стоит, пока оно не закроется штатно.</summary>
    internal static void MarkRunning(Context context)
    {
      var marker = Marker(context);
      // The folder is created first so WriteAllText works even when FilesDir does not exist yet;
      // only the file's presence matters, not its content.
      Directory.CreateDirectory(Path.GetDirectoryName(marker));
      File.WriteAllText(marker, "");
    }

    public static void OnApplicationClosing(Context context)
    {
      // File.Delete does not throw when the marker is absent, so repeated closes are harmless.
      File.Delete(Marker(context));
    }

    public static void AskAndSendCrashLogsIfNeed(Activity activity, Bundle bundle)
    {
      MessageBox.Show(activity, LR.Get("Приложение было аварийно завершено. Отправить журналы разработчикам?"), LR.Get("Сбой"), MessageBoxButtons.YesNo, (bool yes) =>
      {
        if (yes)
        {
          (activity as MainActivity)?.DumpLogcat();
          var intent = new Intent(Intent.ActionSend);
          intent.SetType("text/plain");
          intent.PutExtra(Intent.ExtraText, Log.Folder);
          activity.StartActivity(intent);
        }
        // Raised for both yes and no, with the caller's bundle as sender, so the listener gets
        // back the state it passed in.
        CrashLogsSendingCompleteOrCanceled?.Invoke(bundle, EventArgs.Empty);
      });
    }
  }
}
