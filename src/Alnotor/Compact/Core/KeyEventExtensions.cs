/*
 * Copies a KeyEvent with a different action or event time, keeping down time, key code and repeat
 * count; fields that this constructor does not take, such as meta state, are not carried over.
 */
using Android.Views;

namespace Alnotor.Compact.Core
{
  public static class KeyEventExtensions
  {
    public static KeyEvent WithKeyAction(this KeyEvent e, KeyEventActions action)
    {
      return new KeyEvent(e.DownTime, e.EventTime, action, e.KeyCode, e.RepeatCount);
    }

    public static KeyEvent WithEventTime(this KeyEvent e, long eventTime)
    {
      return new KeyEvent(e.DownTime, eventTime, e.Action, e.KeyCode, e.RepeatCount);
    }
  }
}
