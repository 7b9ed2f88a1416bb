/*
 * Describes a known database and stores the whole list in Apps.xml under MainPath, one element per
 * instance written by Serializer. Save replaces the element with the same Id, compared ignoring
 * case, or appends one. SearchEarlyConnectedApps reads every element back and can drop entries
 * whose configuration folder is gone. FillPathes fills in default folders. All file access goes
 * through one shared lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Alnotor.DataExchanging;
using Alnotor.Warehouse;

namespace Alnotor.Infrastructure
{
  /// <summary>Известная база; список хранится в MainPath/Apps.xml.</summary>
  public class AppInstanceInfo
  {
    public string Id { get; set; }
    public string Name { get; set; }
    public string AppTypeId { get; set; }
    public string MSServerAddress { get; set; }
    public bool IsDemo { get; set; }
    public string ConfigurationPath { get; set; }
    public string DocumentsPath { get; set; }

    private static string AppsFile
    {
      get { return PathConfiguration.MainPath + "/Apps.xml"; }
    }

    private static readonly object _lock = new object();

    public string GetDocumentsPath()
    {
      return DocumentsPath;
    }

    public void Save()
    {
      lock (_lock)
      {
        // A missing file starts as an empty Apps root, so the first Save creates the list.
        var doc = File.Exists(AppsFile) ? XDocument.Load(AppsFile) : new XDocument(new XElement("Apps"));
        var element = Serializer.Serialize(this);
        // Ids match ignoring case, so "ABC" replaces a stored "abc" instead of adding a second
        // entry.
        var old = doc.Root.Elements().FirstOrDefault(e => SameId((string)e.Attribute("Id"), Id));
        if (old != null)
          old.ReplaceWith(element);
        else
          doc.Root.Add(element);
        // The folder is created before saving, as MainPath may not exist yet on first use.
        Directory.CreateDirectory(PathConfiguration.MainPath);
        doc.Save(AppsFile);
      }
    }

    public static void FillPathes(AppInstanceInfo info)
    {
      // Defaults build on each other: Id "abc" gives MainPath/Documents/abc and then
      // MainPath/Documents/abc/Docs.
      if (string.IsNullOrEmpty(info.ConfigurationPath))
        info.ConfigurationPath = PathConfiguration.MainPath + "/Documents/" + info.Id;
      if (string.IsNullOrEmpty(info.DocumentsPath))
        info.DocumentsPath = info.ConfigurationPath + "/Docs";
      // The documents folder is created even when both paths were already set.
      Directory.CreateDirectory(info.DocumentsPath);
    }

    /// <summary>Сохранённые ранее базы; без needAll — только те, чья папка ещё есть.</summary>
    public static AppInstanceInfoList SearchEarlyConnectedApps(bool needAll)
    {
      var list = new AppInstanceInfoList();
      lock (_lock)
      {
        if (File.Exists(AppsFile))
          list.AddRange(XDocument.Load(AppsFile).Root.Elements().Select(e => (AppInstanceInfo)Serializer.Deserialize(e)));
      }
      if (!needAll)
        list.RemoveAll(x => !Directory.Exists(x.ConfigurationPath));
      return list;
    }

    internal static bool SameId(string a, string b)
    {
      return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
  }

  public class AppInstanceInfoList : List<AppInstanceInfo>
  {
    public AppInstanceInfo FindById(string id)
    {
      return Find(x => AppInstanceInfo.SameId(x.Id, id));
    }
  }
}
