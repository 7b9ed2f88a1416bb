/*
 * Lets code subscribe to barcode reads without depending on a device class; MobileComputer
 * implements it with its Scan event.
 */
using System;

namespace Alnotor.Barcoding
{
  /// <summary>Источник прочитанных штрихкодов.</summary>
  public interface IBarcodeSender
  {
    event EventHandler<ScanEventArgs> Scan;
  }
}
