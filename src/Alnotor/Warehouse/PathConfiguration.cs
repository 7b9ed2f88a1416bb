/*
 * Puts app paths under a fixed folder in the external storage directory, computed again on each
 * read.
 */
namespace Alnotor.Warehouse
{
  public static class PathConfiguration
  {
    /// <summary>Папка приложения во внешней памяти.</summary>
    public static string MainPath
    {
      get { return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Alnotor"; }
    }
  }
}
