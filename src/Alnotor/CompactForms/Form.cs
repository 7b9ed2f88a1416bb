/*
 * A screen held by FormStack, built as a vertical LinearLayout in the owner activity. FormStack
 * calls Load after attaching the form and NotifyClosed after removing it, and these reach the
 * OnLoad and OnClosed hooks. Subclasses add controls through the Add helpers, which apply the
 * current style's fonts. Back or Escape closes the form by default, and UsesScanner tells
 * FormStack to show the camera button on devices without a hardware scanner.
 */
using System;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Alnotor.CompactForms
{
  /// <summary>Форма: вертикальная панель внутри главной activity, показываемая FormStack.</summary>
  public class Form
  {
    private string _text;

    public Form()
    {
      // FormStack.OwnerForm must be set before any form is created, because it is the view's
      // context.
      View = new LinearLayout(FormStack.OwnerForm) { Orientation = Orientation.Vertical };
    }

    public LinearLayout View { get; }

    /// <summary>Заголовок; у активной формы показывается в панели действий.</summary>
    public string Text
    {
      get { return _text; }
      set
      {
        _text = value;
        // Only the top form drives the action bar; a hidden form's title is shown when FormStack
        // activates it.
        if (FormStack.ActiveForm == this)
          FormStack.OwnerForm.ActionBarManager?.SetTitle(value);
      }
    }

    /// <summary>Форма читает штрихкоды: без аппаратного сканера показывается кнопка камеры.</summary>
    protected virtual bool UsesScanner
    {
      get { return false; }
    }

    internal bool NeedsScanner
    {
      get { return UsesScanner; }
    }

    internal void Load()
    {
      OnLoad();
    }

    internal void NotifyClosed()
    {
      OnClosed();
    }

    protected virtual void OnLoad()
    {
    }

    protected virtual void OnClosed()
    {
    }

    public virtual bool ProcessKey(KeyEvent e)
    {
      // Back and Escape are consumed on both down and up, but the form acts only on up, so one
      // press closes it once.
      if (e.KeyCode != Keycode.Back && e.KeyCode != Keycode.Escape)
        return false;
      if (e.Action == KeyEventActions.Up)
        OnBack();
      return true;
    }

    protected virtual void OnBack()
    {
      Close();
    }

    public void Close()
    {
      // FormStack detaches, removes and notifies; a form that is not in the stack is ignored.
      FormStack.Close(this);
    }

    protected TextBlock AddText(string text)
    {
      return Add(new TextBlock(View.Context) { Text = text });
    }

    protected Button AddButton(string text, Action onClick)
    {
      var button = Add(new Button(View.Context) { Text = text });
      button.Click += (s, e) => onClick();
      return button;
    }

    /// <summary>Строка списка выбора: кнопка шрифтом списка.</summary>
    protected Button AddListItem(string text, Action onClick)
    {
      // The list font replaces the bigger font that Add already applied to the button; with no
      // current style, the font stays as it is.
      return FormStyle.ApplyFont(AddButton(text, onClick), FormStyle.CurrentStyle?.ListFont);
    }

    protected EditText AddEdit(string hint, bool password = false)
    {
      var edit = Add(new EditText(View.Context) { Hint = hint });
      if (password)
        edit.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
      return edit;
    }

    private T Add<T>(T view) where T : TextView
    {
      View.AddView(FormStyle.ApplyFont(view));
      return view;
    }
  }
}
