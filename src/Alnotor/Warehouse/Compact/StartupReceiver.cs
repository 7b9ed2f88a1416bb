/*
 * On the boot-completed broadcast, starts BaseForm when the autoRun preference is true. The
 * preference defaults to false.
 */
using Android.App;
using Android.Content;
using Android.Preferences;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Запускает приложение после загрузки устройства, если включён автозапуск.</summary>
  [BroadcastReceiver(Enabled = true)]
  [IntentFilter(new[] { Intent.ActionBootCompleted })]
  public class StartupReceiver : BroadcastReceiver
  {
    public static bool AutoRunSet
    {
      get { return PreferenceManager.GetDefaultSharedPreferences(Application.Context).GetBoolean("autoRun", false); }
    }

    public override void OnReceive(Context context, Intent intent)
    {
      // A receiver's context is not an activity, so Android requires the NewTask flag to start one
      // from here.
      if (AutoRunSet)
        context.StartActivity(new Intent(context, typeof(BaseForm)).AddFlags(ActivityFlags.NewTask));
    }
  }
}
