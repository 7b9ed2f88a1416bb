/*
 * Adapts a function from one key event to the events a form should receive into an
 * IHasKeyboardProcessingStrategy, so a lambda can be used where the interface is expected. The
 * function decides whether none, one or several events come out.
 */
using System;
using System.Collections.Generic;
using Android.Views;

namespace Alnotor.Compact.Core
{
  public static class KeyboardProcessingStrategy
  {
    public static IHasKeyboardProcessingStrategy Create(Func<KeyEvent, IEnumerable<KeyEvent>> processor)
    {
      return new FuncStrategy(processor);
    }

    private class FuncStrategy : IHasKeyboardProcessingStrategy
    {
      private readonly Func<KeyEvent, IEnumerable<KeyEvent>> _processor;

      public FuncStrategy(Func<KeyEvent, IEnumerable<KeyEvent>> processor)
      {
        _processor = processor;
      }

      public IEnumerable<KeyEvent> GetActualEvents(KeyEvent e)
      {
        return _processor(e);
      }
    }
  }
}
