/*
 * Reads the License elements of Licenses.xml in the main folder and returns those whose
 * SupportUntil date is earlier than today. A missing file gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Alnotor.Warehouse;

namespace Alnotor.Licensing
{
  public class LicenseInfo
  {
    /// <summary>Обновления включены до этой даты.</summary>
    public DateTime? SupportUntilDate { get; set; }
  }

  public static class LicenseExpirationHelper
  {
    /// <summary>Лицензии из MainPath/Licenses.xml, у которых истекла подписка на обновления.</summary>
    public static List<LicenseInfo> GetOutdatedLicsIfAvailable()
    {
      string file = PathConfiguration.MainPath + "/Licenses.xml";
      if (!File.Exists(file))
        return new List<LicenseInfo>();
      // A License without SupportUntil casts to null, and null < today is false, so such licenses
      // are never returned.
      return XDocument.Load(file).Root.Elements("License")
        .Select(e => new LicenseInfo { SupportUntilDate = (DateTime?)e.Attribute("SupportUntil") })
        .Where(l => l.SupportUntilDate < DateTime.Today)
        .ToList();
    }
  }
}
