/*
 * Base class for devices that read barcodes. It creates a BarcodeScanner wired to OnRead and turns
 * each read into PreviewScan and then Scan. The virtual properties supply defaults that subclasses
 * override: a hardware scanner, connected, no arrow keys, not a price checker, and null for every
 * preferred setting. Lock mode goes through FormStack.OwnerForm, so the main activity must be set
 * first.
 */
using System;
using Android.Content.PM;
using Alnotor.CompactForms;

namespace Alnotor.Barcoding.Hardware
{
  /// <summary>Устройство (ТСД, киоск, телефон) со сканером штрихкодов.</summary>
  public abstract class MobileComputer : IBarcodeSender
  {
    protected MobileComputer()
    {
      // OnRead is virtual, so a subclass override receives the reads. The scanner registers
      // immediately, so Common.Context must already be set.
      Scanner = new BarcodeScanner(OnRead);
    }

    public BarcodeScanner Scanner { get; }

    public event EventHandler<ScanEventArgs> PreviewScan;
    public event EventHandler<ScanEventArgs> Scan;

    public virtual bool IsHardwareScanner
    {
      get { return true; }
    }

    public virtual bool IsConnected
    {
      get { return true; }
    }

    public virtual bool IsPriceChecker
    {
      get { return false; }
    }

    public virtual bool HasArrows
    {
      get { return false; }
    }

    public virtual ScreenOrientation? PreferredScreenOrientation
    {
      get { return null; }
    }

    public virtual bool? PreferredLeftMenuLandscapeHidden
    {
      get { return null; }
    }

    public virtual bool? PreferredActionBarHidden
    {
      get { return null; }
    }

    public virtual bool? PreferredBottomPanelHidden
    {
      get { return null; }
    }

    public virtual int? CustomEnterKeyCode
    {
      get { return null; }
    }

    public virtual int? CustomEscapeKeyCode
    {
      get { return null; }
    }

    public void TurnOnScanner()
    {
      Scanner.TurnOn();
    }

    public void TurnOffScanner()
    {
      Scanner.TurnOff();
    }

    public void EnterLockMode()
    {
      FormStack.OwnerForm.StartLockTask();
    }

    public void ExitLockMode()
    {
      FormStack.OwnerForm.StopLockTask();
    }

    /// <summary>
    /// Dispose only unregisters the scanner; TurnOnScanner can register it again afterwards.
    /// </summary>
    public virtual void Dispose()
    {
      Scanner.TurnOff();
    }

    /// <summary>Прочитан штрихкод: сначала PreviewScan, затем, если не обработан, Scan.</summary>
    protected virtual void OnRead(string barcodeData)
    {
      var e = new ScanEventArgs(barcodeData);
      // Both events get the same ScanEventArgs, so a PreviewScan handler that sets Handled stops
      // Scan from being raised for that barcode.
      PreviewScan?.Invoke(this, e);
      if (!e.Handled)
        Scan?.Invoke(this, e);
    }
  }
}
