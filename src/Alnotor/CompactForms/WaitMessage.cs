/*
 * Keeps one wait panel per activity in a dictionary keyed by the owner. Show rewrites the text of
 * an existing panel or builds a new one with CreateOverlay, and Hide drops the entry and removes
 * the panel. Both do their work through FormStack.InvokeIfNeeded.
 */
using System.Collections.Generic;
using Android.App;
using Android.Widget;

namespace Alnotor.CompactForms
{
  /// <summary>Сообщение «подождите» поверх окна владельца, без кнопок; одно на окно.</summary>
  public static class WaitMessage
  {
    private static readonly Dictionary<Activity, TextView> Shown = new Dictionary<Activity, TextView>();

    public static void Show(string text, Activity owner, bool flag1 = false, bool flag2 = false)
    {
      FormStack.InvokeIfNeeded(() =>
      {
        if (Shown.TryGetValue(owner, out var view))
          view.Text = text;
        else
        {
          // Only the text view is stored, and Hide later treats its Parent as the panel to remove.
          Shown[owner] = new TextView(owner) { Text = text };
          MessageBox.CreateOverlay(owner, null, Shown[owner]);
        }
      }, false);
    }

    public static void Hide(Activity owner)
    {
      FormStack.InvokeIfNeeded(() =>
      {
        // Remove drops the entry and returns the view in one step, so hiding an owner with no
        // panel does nothing.
        if (Shown.Remove(owner, out var view))
          MessageBox.Remove((Android.Views.View)view.Parent);
      }, false);
    }
  }
}
