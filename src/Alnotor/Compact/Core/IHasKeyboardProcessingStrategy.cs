using System.Collections.Generic;
using Android.Views;

namespace Alnotor.Compact.Core
{
  /// <summary>Преобразует нажатие клавиши в события, которые получит форма.</summary>
  public interface IHasKeyboardProcessingStrategy
  {
    IEnumerable<KeyEvent> GetActualEvents(KeyEvent e);
  }
}
