/*
 * Tracks TextBlocks that hold links and opens a link when a touch is released over one. The
 * tracking uses weak references and a lock. OnGlobalTouchEvent takes touch events with screen
 * coordinates, picks the most recently registered block that is shown in the current activity and
 * contains the point, and passes its first link to TextBlock.Direct. Live prunes collected blocks
 * and blocks whose links were cleared on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Alnotor.CompactForms
{
  /// <summary>Переход по ссылкам TextBlock: касание по видимому тексту со ссылкой.</summary>
  public static class TextMarkup
  {
    /// <summary>
    /// Weak references keep a closed message's text from being held alive by this list.
    /// </summary>
    private static readonly List<WeakReference<TextBlock>> Blocks = new List<WeakReference<TextBlock>>();

    public static string CssStyleFolderDB { get; set; }

    /// <summary>Есть живые тексты со ссылками.</summary>
    public static bool HasMakruper
    {
      get { return Live().Any(); }
    }

    internal static void Register(TextBlock block)
    {
      // Live also locks Blocks, and the monitor is reentrant, so the duplicate check runs under
      // the same lock.
      lock (Blocks)
        if (!Live().Contains(block))
          Blocks.Add(new WeakReference<TextBlock>(block));
    }

    public static void OnGlobalTouchEvent(MotionEvent ev)
    {
      if (ev.Action != MotionEventActions.Up)
        return;
      // LastOrDefault prefers the latest registered block where several overlap, and only its
      // first link is opened even if it has more.
      var hit = Live().LastOrDefault(b => IsShown(b) && Contains(b, ev.RawX, ev.RawY));
      if (hit != null)
        TextBlock.Direct(hit.Links[0]);
    }

    private static List<TextBlock> Live()
    {
      lock (Blocks)
      {
        // Entries whose block was collected or now has no links are removed before the live list
        // is built.
        Blocks.RemoveAll(r => !r.TryGetTarget(out var b) || b.Links.Count == 0);
        return Blocks.Select(r => r.TryGetTarget(out var b) ? b : null).Where(b => b != null).ToList();
      }
    }

    /// <summary>Текст виден: все родители видимы вплоть до окна activity на экране (сообщение могло перейти в другое окно).</summary>
    private static bool IsShown(View view)
    {
      // With no current activity the decor is null and the walk can't reach it, so nothing counts
      // as shown.
      var decor = FormStack.CurrentActivity?.Window.DecorView;
      for (var v = view; v != null; v = v.Parent as View)
      {
        if (v.Visibility != ViewStates.Visible)
          return false;
        if (v == decor)
          return true;
      }
      return false;
    }

    private static bool Contains(View view, float x, float y)
    {
      var location = new int[2];
      view.GetLocationOnScreen(location);
      // The bounds are half-open: for a view at x 100 and 50 wide, x 150 is already outside.
      return x >= location[0] && x < location[0] + view.Width && y >= location[1] && y < location[1] + view.Height;
    }
  }
}
