/*
 * Starts the system package installer for an APK file. DeployFromAsset first copies the APK from
 * the app's assets into MainPath/Plugins, replacing any file of the same name, and then installs
 * that copy.
 */
using System.IO;
using Android.Content;
using Android.OS;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Установка пакетов приложений.</summary>
  public static class AndroidOps
  {
    public static void Install(Context context, string apkPath)
    {
      var intent = new Intent(Intent.ActionView);
      var file = new Java.IO.File(apkPath);
      Android.Net.Uri uri;
      if ((int)Build.VERSION.SdkInt >= 24)
      {
        uri = Android.Support.V4.Content.FileProvider.GetUriForFile(context, "com.alnotor.android.MobileSMARTS.v3.provider", file);
        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
      }
      else
        uri = Android.Net.Uri.FromFile(file);
      intent.SetDataAndType(uri, "application/vnd.android.package-archive");
      // Needed because the context may not be an activity, and starting an activity from a
      // non-activity context requires a new task.
      intent.AddFlags(ActivityFlags.NewTask);
      context.StartActivity(intent);
    }

    /// <summary>Копирует пакет из ресурсов приложения в папку Plugins и ставит его.</summary>
    public static void DeployFromAsset(Context context, string fileName, string assetsDir)
    {
      var dir = Path.Combine(PathConfiguration.MainPath, "Plugins");
      Directory.CreateDirectory(dir);
      var path = Path.Combine(dir, fileName);
      using (var src = context.Assets.Open(Path.Combine(assetsDir, fileName)))
      using (var dst = System.IO.File.Create(path))
        src.CopyTo(dst);
      Install(context, path);
    }
  }
}
