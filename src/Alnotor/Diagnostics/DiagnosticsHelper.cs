/*
 * Starts a new log by renaming the current log.txt with a timestamp to the millisecond, while
 * holding Log.Sync.
 */
using System;
using System.IO;

namespace Alnotor.Diagnostics
{
  public static class DiagnosticsHelper
  {
    /// <summary>Начинает новый файл журнала: текущий log.txt становится log-&lt;время&gt;.txt.</summary>
    public static void SetNewLog()
    {
      lock (Log.Sync)
      {
        // Without a log folder the path is null, File.Exists returns false and nothing is renamed.
        var file = Log.Folder == null ? null : Path.Combine(Log.Folder, "log.txt");
        if (File.Exists(file))
          File.Move(file, Path.Combine(Log.Folder, "log-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt"));
      }
    }
  }
}
