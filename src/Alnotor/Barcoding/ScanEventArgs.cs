/*
 * Carries one read barcode through PreviewScan and Scan; Handled, when set during PreviewScan,
 * stops Scan from being raised.
 */
using System;

namespace Alnotor.Barcoding
{
  public class ScanEventArgs : EventArgs
  {
    public ScanEventArgs(string barcodeData)
    {
      BarcodeData = barcodeData;
    }

    public string BarcodeData { get; }

    /// <summary>Обработано в PreviewScan: дальше не передаётся.</summary>
    public bool Handled { get; set; }
  }
}
