/*
 * A TextView whose Text setter replaces each <a href="URL">label</a> with its label and collects
 * the URLs in Links, in order. A block with links registers with TextMarkup, which routes touches
 * back to Direct. Direct raises OnUrlDirection, adding a MIME type for file: links.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Widget;

namespace Alnotor.CompactForms
{
  /// <summary>Текст, понимающий ссылки &lt;a href="URL"&gt;надпись&lt;/a&gt;: показывает надпись, касание открывает ссылку.</summary>
  public class TextBlock : TextView
  {
    /// <summary>
    /// Group 1 is the href value and group 2 the label. The lazy match keeps two links in one text
    /// apart, and Singleline lets a label span lines.
    /// </summary>
    private static readonly Regex Link = new Regex("<a\\s+href\\s*=\\s*\"([^\"]*)\"\\s*>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

    private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>
    {
      [".pdf"] = "application/pdf",
      [".txt"] = "text/plain",
      [".html"] = "text/html",
      [".jpg"] = "image/jpeg",
      [".png"] = "image/png",
      [".apk"] = "application/vnd.android.package-archive"
    };

    public TextBlock(Context context) : base(context)
    {
    }

    /// <summary>(url, mime-тип для file:-ссылок, иначе null)</summary>
    public static event Action<string, string> OnUrlDirection;

    internal List<string> Links { get; } = new List<string>();

    /// <summary>
    /// Hides the base Text, so only an assignment through a TextBlock reference parses links. For
    /// example, "Read &lt;a href="file:/x/a.PDF"&gt;manual&lt;/a&gt;" shows "Read manual" and Links
    /// holds "file:/x/a.PDF".
    /// </summary>
    public new string Text
    {
      get { return base.Text; }
      set
      {
        // Old links are cleared first, and a block left with no links is dropped by TextMarkup at
        // its next pass.
        Links.Clear();
        base.Text = Link.Replace(value ?? "", m =>
        {
          Links.Add(m.Groups[1].Value);
          return m.Groups[2].Value;
        });
        if (Links.Count > 0)
          TextMarkup.Register(this);
      }
    }

    internal static void Direct(string url)
    {
      string mime = null;
      if (url.StartsWith("file:"))
        mime = MimeTypes.TryGetValue(Path.GetExtension(url).ToLowerInvariant(), out var type) ? type : "*/*";
      OnUrlDirection?.Invoke(url, mime);
    }
  }
}
