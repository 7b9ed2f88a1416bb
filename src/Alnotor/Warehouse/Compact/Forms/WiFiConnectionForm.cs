/*
 * Reads a Wi-Fi barcode from Session["BarcodeData"], splits it into key/value fields, and offers
 * to connect to the network named in S. On confirmation it builds a WifiConfiguration from the
 * fields, adds it through WifiManager and enables it.
 */
using System.Collections.Generic;
using System.Text;
using Android.Net.Wifi;
using Alnotor.CompactForms;

namespace Alnotor.Warehouse.Compact.Forms
{
  /// <summary>Подключение к сети Wi-Fi из штрихкода WIFI:S:сеть;T:WPA|WEP|nopass;P:пароль;H:true;;</summary>
  public class WiFiConnectionForm : Form
  {
    protected override void OnLoad()
    {
      Text = LR.Get("Подключение к Wi-Fi");
      var fields = Parse(FormStack.Session.GetString("BarcodeData"));
      fields.TryGetValue("S", out var ssid);
      AddText(LR.Get("Сеть: ") + ssid);
      AddButton(LR.Get("Подключиться"), () =>
      {
        Connect(fields, ssid);
        Close();
      });
      AddButton(LR.Get("Отмена"), Close);
    }

    private static void Connect(Dictionary<string, string> fields, string ssid)
    {
      // Android expects text SSIDs and keys in double quotes; H gives a hidden network only when
      // its value is exactly "true".
      var config = new WifiConfiguration { Ssid = Quote(ssid), HiddenSSID = fields.GetValueOrDefault("H") == "true" };
      // A key is set only when P is present and T is not "nopass".
      if (fields.TryGetValue("P", out var password) && fields.GetValueOrDefault("T") != "nopass")
        config.PreSharedKey = Quote(password);
      var wifi = (WifiManager)FormStack.OwnerForm.GetSystemService(Android.Content.Context.WifiService);
      // AddNetwork returns the new network id; enabling it with true makes it the only enabled
      // network so the device connects to it.
      wifi.EnableNetwork(wifi.AddNetwork(config), true);
      wifi.Reconnect();
    }

    private static string Quote(string value)
    {
      return "\"" + value + "\"";
    }

    /// <summary>Поля штрихкода (ключ → значение) с учётом экранирования символом \.</summary>
    private static Dictionary<string, string> Parse(string data)
    {
      var fields = new Dictionary<string, string>();
      var field = new StringBuilder();
      // Parsing starts after the length of the "WIFI:" prefix.
      for (int i = "WIFI:".Length; i < data.Length; i++)
      {
        char c = data[i];
        // A backslash takes the next character literally, so "S:a\;b;" yields S = "a;b". A
        // backslash in the last position is kept as it is.
        if (c == '\\' && i + 1 < data.Length)
          field.Append(data[++i]);
        else if (c != ';')
          field.Append(c);
        else
        {
          var text = field.ToString();
          int n = text.IndexOf(':');
          // A segment with no colon, or with an empty key, is dropped; this includes the empty
          // segment between the closing ";;". Text after the last ';' is never stored.
          if (n > 0)
            fields[text.Substring(0, n)] = text.Substring(n + 1);
          field.Clear();
        }
      }
      return fields;
    }
  }
}
