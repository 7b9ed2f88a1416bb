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
    public string Id { get; set; }
    /// <summary>Updates are included until this date.</summary>
    public DateTime? SupportUntilDate { get; set; }
  }

  public static class LicenseExpirationHelper
  {
    /// <summary>Licences in MainPath/Licenses.xml whose update subscription has ended.</summary>
    public static List<LicenseInfo> GetOutdatedLicsIfAvailable()
    {
      string file = PathConfiguration.MainPath + "/Licenses.xml";
      if (!File.Exists(file))
        return new List<LicenseInfo>();
      return XDocument.Load(file).Root.Elements("License")
        .Select(e => new LicenseInfo { Id = (string)e.Attribute("Id"), SupportUntilDate = (DateTime?)e.Attribute("SupportUntil") })
        .Where(l => l.SupportUntilDate < DateTime.Today)
        .ToList();
    }
  }
}
