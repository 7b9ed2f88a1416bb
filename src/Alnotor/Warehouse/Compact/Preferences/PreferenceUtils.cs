/*
 * Reads user settings from the app's default shared preferences on every access; the
 * external-scanner flag is false until the key is set.
 */
using Android.App;
using Android.Preferences;

namespace Alnotor.Warehouse.Compact.Preferences
{
  /// <summary>Пользовательские настройки приложения.</summary>
  public class PreferenceUtils
  {
    public static PreferenceUtils Instance { get; } = new PreferenceUtils();

    public bool ExternalScannerEnabled
    {
      get { return PreferenceManager.GetDefaultSharedPreferences(Application.Context).GetBoolean("externalScanner", false); }
    }
  }
}
