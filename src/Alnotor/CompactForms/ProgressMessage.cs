/*
 * Shows a progress panel over the owner form: the text, a percentage line and, when cancelText is
 * given, a cancel button. Indeterminate and ProgressValue redraw the percentage only when their
 * value changes, and the redraw runs through FormStack.InvokeIfNeeded. Before Show creates the
 * percentage view, Refresh does nothing. Hide detaches the panel and can be called when nothing is
 * shown.
 */
using System;
using Android.Widget;

namespace Alnotor.CompactForms
{
  /// <summary>Сообщение с ходом операции (NN%) и, если задана, кнопкой отмены.</summary>
  public class ProgressMessage
  {
    private readonly string _text, _cancelText;
    private readonly Action _onCancel;
    private bool _indeterminate;
    private int _value;
    private LinearLayout _box;
    private TextView _percent;

    public ProgressMessage(string text, bool indeterminate, bool flag2 = false, string cancelText = null, Action onCancel = null)
    {
      _text = text;
      _indeterminate = indeterminate;
      _cancelText = cancelText;
      _onCancel = onCancel;
    }

    public bool Indeterminate
    {
      get { return _indeterminate; }
      set { Set(ref _indeterminate, value); }
    }

    public int ProgressValue
    {
      get { return _value; }
      set { Set(ref _value, value); }
    }

    public void Show()
    {
      FormStack.InvokeIfNeeded(() =>
      {
        var owner = FormStack.OwnerForm;
        _box = MessageBox.CreateOverlay(owner, null, new TextView(owner) { Text = _text });
        _percent = FormStyle.ApplyFont(new TextView(owner));
        _box.AddView(_percent);
        // The cancel button exists only with cancelText, and a click runs _onCancel unchanged.
        if (_cancelText != null)
          MessageBox.AddButton(_box, _cancelText, _onCancel);
        Refresh();
      }, false);
    }

    public void Hide()
    {
      FormStack.InvokeIfNeeded(() =>
      {
        if (_box != null)
          MessageBox.Remove(_box);
        // Clearing the panel lets a second Hide skip the removal.
        _box = null;
      }, false);
    }

    /// <summary>
    /// Equals compares the old and new value, so setting ProgressValue to 40 twice redraws once.
    /// </summary>
    private void Set<T>(ref T field, T value)
    {
      if (!Equals(field, value))
      {
        field = value;
        FormStack.InvokeIfNeeded(Refresh, false);
      }
    }

    private void Refresh()
    {
      if (_percent != null)
        _percent.Text = _indeterminate ? "" : _value + "%";
    }
  }
}
