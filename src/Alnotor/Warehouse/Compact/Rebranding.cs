/*
 * Finds branding images and brand names. Per-base files come from
 * MainPath/Documents/<baseFolder>/Branding, app-wide files from MainPath/Branding, and the bundled
 * defaults are resource ids chosen by screen density. Every getter reads from disk on each call
 * and nothing is cached. The two Applied flags are only stored here for callers to set and read.
 */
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

    private static string BaseFile(string baseFolder, string name)
    {
      return System.IO.Path.Combine(PathConfiguration.MainPath, "Documents", baseFolder, "Branding", name);
    }

    private static string AppFile(string name)
    {
      return System.IO.Path.Combine(PathConfiguration.MainPath, "Branding", name);
    }

    public static Bitmap GetBaseLogotypeCaption(string baseFolder)
    {
      // BitmapFactory.DecodeFile gives null when the file is missing or can't be decoded, so
      // callers can fall back to the app-wide or default logo.
      return BitmapFactory.DecodeFile(BaseFile(baseFolder, "LogoCaption.png"));
    }

    public static Bitmap GetLogotypeCaption()
    {
      return BitmapFactory.DecodeFile(AppFile("LogoCaption.png"));
    }

    public static Bitmap GetBaseLogotypeSide(string baseFolder)
    {
      return BitmapFactory.DecodeFile(BaseFile(baseFolder, "LogoSide.png"));
    }

    /// <summary>
    /// This overload reads the app-wide LogoSide.png, not a per-base one.
    /// </summary>
    public static Bitmap GetBaseLogotypeSide()
    {
      return BitmapFactory.DecodeFile(AppFile("LogoSide.png"));
    }

    public static Bitmap GetLogotypeCaptionDefault(Resources res, int id15, int id1, int id05, BitmapFactory.Options options)
    {
      return BitmapFactory.DecodeResource(res, ByDensity(res, id15, id1, id05), options);
    }

    public static Bitmap GetLogotypeSideDefault(Resources res, int id15, int id1, int id05)
    {
      return BitmapFactory.DecodeResource(res, ByDensity(res, id15, id1, id05));
    }

    private static int ByDensity(Resources res, int id15, int id1, int id05)
    {
      float density = res.DisplayMetrics.Density;
      // For example, a density of 2.0 picks id15, 1.0 picks id1 and 0.75 picks id05.
      return density >= 1.5f ? id15 : density >= 1 ? id1 : id05;
    }

    public static bool HasBaseBrandName(string baseFolder)
    {
      return File.Exists(BaseFile(baseFolder, "BrandName.txt"));
    }

    public static string GetBaseBrandName(string baseFolder)
    {
      // ReadAllText throws if the file is missing, so check HasBaseBrandName first; Trim drops a
      // trailing newline left in the text file.
      return File.ReadAllText(BaseFile(baseFolder, "BrandName.txt")).Trim();
    }

    public static bool HasBrandName
    {
      get { return File.Exists(AppFile("BrandName.txt")); }
    }

    public static string GetBrandName()
    {
      return File.ReadAllText(AppFile("BrandName.txt")).Trim();
    }
  }
}
