using System.IO;
using Android.Content.Res;
using Android.Graphics;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Логотипы и название бренда: базы (Documents/папка/Branding), приложения (Branding) или по умолчанию.</summary>
  public static class Rebranding
  {
    public static bool HasBrandNameApplied { get; set; }
    public static bool HasLogoCaptionApplied { get; set; }

    private static string BaseFile(string baseFolder, string name) =>
      System.IO.Path.Combine(PathConfiguration.MainPath, "Documents", baseFolder, "Branding", name);

    private static string AppFile(string name) => System.IO.Path.Combine(PathConfiguration.MainPath, "Branding", name);

    public static Bitmap GetBaseLogotypeCaption(string baseFolder) => BitmapFactory.DecodeFile(BaseFile(baseFolder, "LogoCaption.png"));

    public static Bitmap GetLogotypeCaption() => BitmapFactory.DecodeFile(AppFile("LogoCaption.png"));

    public static Bitmap GetBaseLogotypeSide(string baseFolder) => BitmapFactory.DecodeFile(BaseFile(baseFolder, "LogoSide.png"));

    public static Bitmap GetBaseLogotypeSide() => BitmapFactory.DecodeFile(AppFile("LogoSide.png"));

    public static Bitmap GetLogotypeCaptionDefault(Resources res, int id15, int id1, int id05, BitmapFactory.Options options) =>
      BitmapFactory.DecodeResource(res, ByDensity(res, id15, id1, id05), options);

    public static Bitmap GetLogotypeSideDefault(Resources res, int id15, int id1, int id05) =>
      BitmapFactory.DecodeResource(res, ByDensity(res, id15, id1, id05));

    private static int ByDensity(Resources res, int id15, int id1, int id05)
    {
      float density = res.DisplayMetrics.Density;
      return density >= 1.5f ? id15 : density >= 1 ? id1 : id05;
    }

    public static bool HasBaseBrandName(string baseFolder) => File.Exists(BaseFile(baseFolder, "BrandName.txt"));

    public static string GetBaseBrandName(string baseFolder) => File.ReadAllText(BaseFile(baseFolder, "BrandName.txt")).Trim();

    public static bool HasBrandName => File.Exists(AppFile("BrandName.txt"));

    public static string GetBrandName() => File.ReadAllText(AppFile("BrandName.txt")).Trim();
  }
}
