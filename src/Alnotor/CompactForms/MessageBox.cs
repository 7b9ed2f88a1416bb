/*
 * Shows a panel of text and buttons over an activity's window and reports the pressed button as a
 * DialogResult. Every Show overload passes its arguments to ShowCore. ShowCore builds the panel
 * through FormStack.InvokeIfNeeded and wires each button to remove the panel, call the callback
 * and release any waiter. A call with neither owner nor callback waits for the answer: a
 * background thread blocks on an event, and the main thread runs a nested Looper.Loop.
 * CreateOverlay, AddButton and Remove are shared with the other overlay messages.
 */
using System;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Alnotor.CompactForms
{
  public enum DialogResult
  {
    OK,
    Cancel,
    Yes,
    No
  }

  public enum MessageBoxButtons
  {
    OK,
    YesNo,
    YesNoCancel
  }

  /// <summary>Сообщение поверх окна activity. Без владельца и обработчика ждёт ответа: вне главного потока — блокируясь, в главном — во вложенном цикле сообщений.</summary>
  public static class MessageBox
  {
    /// <summary>Ответ на сообщение, показанное в главном потоке: сообщение очереди, завершающее его вложенный цикл.</summary>
    private sealed class Answered : Exception
    {
      /// <summary>
      /// Carries the panel it answers, so that only the loop waiting for that panel catches it.
      /// </summary>
      public Answered(View box)
      {
        Box = box;
      }

      public View Box { get; }
    }

    public static void Show(string text, string caption = null)
    {
      ShowCore(null, text, caption, MessageBoxButtons.OK, null, null);
    }

    public static void Show(string text, string caption, MessageBoxButtons buttons, string[] buttonTexts, Action<DialogResult> callback)
    {
      ShowCore(null, text, caption, buttons, buttonTexts, callback);
    }

    public static void Show(Activity owner, string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK, Action<DialogResult> callback = null)
    {
      ShowCore(owner, text, caption, buttons, null, callback);
    }

    public static void Show(Activity owner, string text, string caption, MessageBoxButtons buttons, Action<bool> callback)
    {
      // Only Yes maps to true, so both No and Cancel give false.
      ShowCore(owner, text, caption, buttons, null, result => callback(result == DialogResult.Yes));
    }

    /// <summary>
    /// Button texts come from buttonTexts when given, otherwise from LR translations that match the
    /// button set.
    /// </summary>
    private static void ShowCore(Activity owner, string text, string caption, MessageBoxButtons buttons, string[] buttonTexts, Action<DialogResult> callback)
    {
      var texts = buttonTexts;
      if (texts == null)
      {
        if (buttons == MessageBoxButtons.OK)
          texts = new[] { LR.Get("OK") };
        else if (buttons == MessageBoxButtons.YesNo)
          texts = new[] { LR.Get("Да"), LR.Get("Нет") };
        else
          texts = new[] { LR.Get("Да"), LR.Get("Нет"), LR.Get("Отмена") };
      }
      // OK has a single result, and every other set uses Yes, No, Cancel in button order.
      var results = buttons == MessageBoxButtons.OK ? new[] { DialogResult.OK } : new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
      // Waiting happens only without owner and callback, as in Show(text) or Show(text, caption).
      // On the main thread the wait is a nested message loop, elsewhere a blocking event.
      bool wait = callback == null && owner == null, modal = wait && FormStack.IsMainThread;
      // The event is created only for a waiting background caller, so answered?.Set and Wait do
      // nothing in the other cases.
      var answered = wait && !modal ? new ManualResetEventSlim() : null;
      LinearLayout box = null;
      FormStack.InvokeIfNeeded(() =>
      {
        // The panel goes over the given owner, else over the current activity, else over the owner
        // form.
        var target = owner ?? FormStack.CurrentActivity ?? FormStack.OwnerForm;
        box = CreateOverlay(target, caption, new TextBlock(target) { Text = text });
        for (int i = 0; i < texts.Length; i++)
        {
          // The index is clamped to the last result, so with custom texts extra buttons share it:
          // the fourth of four YesNo texts gives index 2, Cancel, and every button of an OK box
          // gives OK.
          var result = results[Math.Min(i, results.Length - 1)];
          AddButton(box, texts[i], () =>
          {
            // The panel is removed before the callback runs, so a callback may show another
            // message at once.
            Remove(box);
            callback?.Invoke(result);
            answered?.Set();
            // The throw is posted rather than done here, so the click handler returns first and
            // the Answered message then leaves the nested loop.
            if (modal)
              new Handler().Post(() => throw new Answered(box));
          });
        }
      }, false);
      answered?.Wait();
      if (modal)
      {
        try
        {
          // Runs main-thread messages until this panel's Answered arrives; the filter lets an
          // Answered for an outer panel pass through to that panel's own loop.
          Looper.Loop();
        }
        catch (Answered a) when (a.Box == box)
        {
        }
      }
    }

    /// <summary>Панель сообщения (заголовок, текст), добавленная поверх содержимого окна владельца.</summary>
    internal static LinearLayout CreateOverlay(Activity owner, string caption, TextView text)
    {
      // The panel stacks its children vertically on a white background.
      var box = new LinearLayout(owner) { Orientation = Orientation.Vertical };
      box.SetBackgroundColor(Color.White);
      // The caption is added only when given, in the large font of the current style when one is
      // set.
      if (caption != null)
        box.AddView(FormStyle.ApplyFont(new TextView(owner) { Text = caption }, FormStyle.CurrentStyle?.LargeFont));
      box.AddView(FormStyle.ApplyFont(text));
      // Adding to the decor view places the panel over the activity's content rather than inside
      // its layout.
      owner.Window.DecorView.AddView(box);
      return box;
    }

    internal static void AddButton(ViewGroup box, string text, Action onClick)
    {
      var button = FormStyle.ApplyFont(new Button(box.Context) { Text = text });
      button.Click += (s, e) => onClick();
      box.AddView(button);
    }

    /// <summary>
    /// A panel that is already detached has no parent, so removing it again does nothing.
    /// </summary>
    internal static void Remove(View box)
    {
      (box.Parent as ViewGroup)?.RemoveView(box);
    }
  }
}
