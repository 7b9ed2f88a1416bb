/*
 * Looks up translations of interface strings, returning the text unchanged when there is none.
 * InitializeAssets loads the table from the app's assets. Initialize layers a database's
 * Lang/ru.xml over the asset table, and InitializeBaseOnly layers it over whatever table is
 * current. Each load builds a new dictionary and then swaps the reference, so readers never see a
 * half-filled table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.App;

namespace Alnotor
{
  /// <summary>Переводы строк: Lang/ru.xml из ресурсов приложения и из папки документов базы (&lt;s k="" v=""/&gt;).</summary>
  public static class LR
  {
    private static Dictionary<string, string> _assets = new Dictionary<string, string>();
    /// <summary>
    /// Starts as the same empty table, so Get returns its input until something is loaded.
    /// </summary>
    private static Dictionary<string, string> _all = _assets;

    public static string Get(string text)
    {
      // Null is returned as null, and a missing key returns the key itself.
      return text != null && _all.TryGetValue(text, out var value) ? value : text;
    }

    public static string GetLog(string text)
    {
      return Get(text);
    }

    public static void InitializeAssets()
    {
      var assets = (Common.Context ?? Application.Context).Assets;
      var table = new Dictionary<string, string>();
      // A missing Lang folder or file leaves the table empty.
      if (Array.IndexOf(assets.List("Lang") ?? new string[0], "ru.xml") >= 0)
        using (var stream = assets.Open("Lang/ru.xml"))
          Load(XDocument.Load(stream), table);
      // Both references are reset, which also drops any database translations loaded before.
      _all = _assets = table;
    }

    public static void Initialize(string documentsPath)
    {
      // Starts again from the assets, so a previous database's strings are dropped.
      LoadBase(_assets, documentsPath);
    }

    public static void InitializeBaseOnly(string documentsPath)
    {
      // Builds on the current table, so strings from an earlier database file stay unless
      // overwritten.
      LoadBase(_all, documentsPath);
    }

    private static void LoadBase(Dictionary<string, string> over, string documentsPath)
    {
      // The source table is copied, so the assets table is never changed.
      var table = new Dictionary<string, string>(over);
      var file = documentsPath + "/Lang/ru.xml";
      if (File.Exists(file))
        Load(XDocument.Load(file), table);
      _all = table;
    }

    private static void Load(XDocument doc, Dictionary<string, string> table)
    {
      foreach (var s in doc.Descendants("s"))
        table[(string)s.Attribute("k")] = (string)s.Attribute("v");
    }
  }
}
