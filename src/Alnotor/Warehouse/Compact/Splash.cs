using System.Threading;
using Android.App;
using Android.OS;
using Android.Widget;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Экран загрузки: логотип и текущее сообщение.</summary>
  [Activity]
  public class Splash : Activity
  {
    private static volatile Splash _instance;
    private static readonly ManualResetEventSlim Created = new ManualResetEventSlim();
    private TextView _message;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      var layout = new LinearLayout(this) { Orientation = Orientation.Vertical };
      layout.AddView(new ImageView(this));
      _message = new TextView(this) { Text = LR.Get("Загрузка...") };
      layout.AddView(_message);
      SetContentView(layout);
      _instance = this;
      Created.Set();
    }

    protected override void OnResume()
    {
      base.OnResume();
      Alnotor.CompactForms.FormStack.CurrentActivity = this;
    }

    /// <summary>Ссылки в сообщениях поверх экрана загрузки (как в BaseForm).</summary>
    public override bool DispatchTouchEvent(Android.Views.MotionEvent ev)
    {
      var result = base.DispatchTouchEvent(ev);
      Alnotor.CompactForms.TextMarkup.OnGlobalTouchEvent(ev);
      return result;
    }

    /// <summary>Показывает текст на живом экране загрузки; false, если его нет.</summary>
    public static bool SetMessage(string text)
    {
      var splash = _instance;
      if (splash == null || splash.IsFinishing)
        return false;
      splash.RunOnUiThread(() => splash._message.Text = text);
      return true;
    }

    public static void Close(bool flag)
    {
      var splash = _instance;
      if (splash == null || splash.IsFinishing)
        return;
      // вопрос, оставшийся на экране загрузки, переходит в главное окно
      var decor = splash.Window.DecorView;
      for (int i = decor.ChildCount - 1; i > 0; i--)
        if (decor.GetChildAt(i) is Android.Views.ViewGroup box && box.GetChildAt(box.ChildCount - 1) is Button)
        {
          decor.RemoveView(box);
          Alnotor.CompactForms.FormStack.OwnerForm.Window.DecorView.AddView(box);
        }
      splash.Finish();
    }

    /// <summary>Ждёт (до 10 с) создания экрана загрузки и возвращает последний созданный.</summary>
    public static Splash WaitForInstance()
    {
      Created.Wait(10000);
      return _instance;
    }
  }
}
