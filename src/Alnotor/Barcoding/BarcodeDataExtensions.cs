/*
 * Recognises a Wi-Fi connection barcode: "WIFI:" in any case at the start, ";;" at the end, and an
 * "S:" field with a value, as in "WIFI:S:Home;T:WPA;P:x;;".
 */
using System;
using System.Linq;

namespace Alnotor.Barcoding
{
  public static class BarcodeDataExtensions
  {
    /// <summary>Штрихкод подключения к Wi-Fi: WIFI:S:сеть;T:тип;P:пароль;;</summary>
    public static bool IsBarcodeWiFiConnection(this string barcodeData)
    {
      return barcodeData.StartsWith("WIFI:", StringComparison.OrdinalIgnoreCase) && barcodeData.EndsWith(";;")
        && barcodeData.Substring(5).Split(';').Any(f => f.StartsWith("S:") && f.Length > 2);
    }
  }
}
