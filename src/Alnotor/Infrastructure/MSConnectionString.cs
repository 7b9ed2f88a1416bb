using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnotor.Infrastructure
{
  /// <summary>Ссылка на базу: scheme://host:port/&lt;guid базы&gt;?alt=host2:port,host3:port</summary>
  public class MSConnectionString
  {
    public string MainHost { get; private set; }
    public string UrlScheme { get; private set; }
    public string BaseIdentifierAsString { get; private set; }
    public IEnumerable<string> AltHosts { get; private set; }

    public bool HaveAltHosts
    {
      // AltHosts is always set by parsing, empty when there is no alt parameter.
      get { return AltHosts.Any(); }
    }

    /// <summary>Неверная ссылка: ошибка пишется в журнал и выбрасывается.</summary>
    public static MSConnectionString Parse(string url)
    {
      try
      {
        return ParseUri(url);
      }
      catch (Exception ex)
      {
        Log.Write(string.Format(LR.Get("Неверная ссылка на базу {0}:"), url), ex);
        throw;
      }
    }

    private static MSConnectionString ParseUri(string url)
    {
      var uri = new Uri(url);
      // Slashes are trimmed at both ends, so "/id/" passes, but a path with more segments fails
      // the GUID check.
      string id = uri.AbsolutePath.Trim('/');
      if (!Guid.TryParse(id, out _))
        throw new FormatException(string.Format(LR.Get("Идентификатор базы \"{0}\" в ссылке не является GUID."), id));
      // Only the first alt= parameter is used.
      string alt = uri.Query.TrimStart('?').Split('&').FirstOrDefault(p => p.StartsWith("alt="));
      return new MSConnectionString
      {
        UrlScheme = uri.Scheme,
        MainHost = uri.Authority,
        BaseIdentifierAsString = id,
        AltHosts = alt == null ? new string[0] : Uri.UnescapeDataString(alt.Substring(4)).Split(',', StringSplitOptions.RemoveEmptyEntries)
      };
    }
  }
}
