namespace Alnotor.Warehouse
{
  public static class PathConfiguration
  {
    /// <summary>The app's folder on the external storage.</summary>
    public static string MainPath
    {
      get { return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Alnotor"; }
    }
  }
}
