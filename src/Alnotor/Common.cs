using System.Globalization;
using System.Threading;
using Android.Content;

namespace Alnotor
{
  /// <summary>Общее состояние приложения.</summary>
  public static class Common
  {
    private static int _lastId = 0x10000;

    public static Context Context { get; set; }

    public static string AppBaseId { get; set; }

    public static bool IsArrows { get; set; }

    public static void LinkerDoNotLink()
    {
      // Подсказка компоновщику Xamarin; на .NET сохранять нечего.
    }

    public static void RunOnStartup()
    {
      CultureInfo culture;
      try
      {
        culture = new CultureInfo("ru-RU");
      }
      catch (CultureNotFoundException)
      {
        // без ICU (invariant globalization) оставляем хотя бы русский формат дат
        culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        culture.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
        culture.DateTimeFormat.LongTimePattern = "H:mm:ss";
        culture.DateTimeFormat.ShortTimePattern = "H:mm";
      }
      CultureInfo.DefaultThreadCurrentCulture = culture;
      CultureInfo.DefaultThreadCurrentUICulture = culture;
    }

    /// <summary>Уникальный id для создаваемых в коде view.</summary>
    public static int GetNextId()
    {
      return Interlocked.Increment(ref _lastId);
    }
  }
}
