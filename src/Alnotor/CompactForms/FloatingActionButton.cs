/*
 * A floating button placed above an anchor view. There are two shared instances: Default, whose
 * click calls the owner activity's camera click, and NewOp. Create builds the Android button
 * inside a RelativeLayout, replacing any earlier one, and Show and Hide then only change its
 * visibility on the UI thread. Clicks reach the Click event through RaiseFloatingButtonClickEvent,
 * which other code can also call without touching the view.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Alnotor.CompactForms
{
  /// <summary>Плавающая кнопка над нижней панелью: Default — сканирование камерой, NewOp — новая операция.</summary>
  public class FloatingActionButton
  {
    private readonly string _text;
    private Button _button;
    private Color _backColor;

    private FloatingActionButton(string text)
    {
      _text = text;
    }

    /// <summary>
    /// Built once at type initialisation; its handler reads FormStack.OwnerForm only when a click
    /// happens.
    /// </summary>
    public static FloatingActionButton Default { get; } = CreateDefault();

    public static FloatingActionButton NewOp { get; } = new FloatingActionButton("+");

    public static string DbDirectory { get; set; }

    public event EventHandler Click;

    public Drawable FloatingButtonDrawable { get; private set; }

    public Color CustomBackgroundColor
    {
      get { return _backColor; }
      set
      {
        // Before Create there is no button, and only the field changes.
        _backColor = value;
        _button?.SetBackgroundColor(value);
      }
    }

    private static FloatingActionButton CreateDefault()
    {
      var button = new FloatingActionButton("Сканировать");
      button.Click += (s, e) => FormStack.OwnerForm.GlobalCameraClick();
      return button;
    }

    public void Create(Activity activity, RelativeLayout parent, int anchorViewId, int imageResId, int index)
    {
      // An earlier button goes to MessageBox.Remove before being replaced; the new one starts Gone
      // until Show is called.
      if (_button != null)
        MessageBox.Remove(_button);
      _button = new Button(activity) { Text = LR.Get(_text), Visibility = ViewStates.Gone };
      _button.Click += (s, e) => RaiseFloatingButtonClickEvent();
      var layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
      // Above places the button over the view with anchorViewId in the same parent.
      layoutParams.AddRule(LayoutRules.Above, anchorViewId);
      parent.AddView(_button, layoutParams);
      SetFloatingButtonResorceImage(imageResId);
    }

    public void Show()
    {
      SetVisibility(ViewStates.Visible);
    }

    public void Hide()
    {
      SetVisibility(ViewStates.Gone);
    }

    public void SetFloatingButtonDrawable(Drawable drawable)
    {
      FloatingButtonDrawable = drawable;
    }

    public void SetFloatingButtonResorceImage(int resId)
    {
      // Requires Create first, because it takes Resources from the button's context; the decoded
      // image is only stored in FloatingButtonDrawable.
      SetFloatingButtonDrawable(new BitmapDrawable(BitmapFactory.DecodeResource(_button.Context.Resources, resId)));
    }

    public void RaiseFloatingButtonClickEvent()
    {
      Click?.Invoke(this, EventArgs.Empty);
    }

    private void SetVisibility(ViewStates state)
    {
      // Posted without waiting, so Show and Hide work from any thread; before Create there is no
      // button and nothing changes.
      FormStack.InvokeIfNeeded(() =>
      {
        if (_button != null)
          _button.Visibility = state;
      }, false);
    }
  }
}
