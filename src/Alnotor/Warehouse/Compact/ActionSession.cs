/*
 * Pairs a document with the view group that shows it; ActiveSession is a static, settable slot for
 * the current pair.
 */
using Android.Views;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Открытый документ и область, в которой он показан.</summary>
  public class ActionSession
  {
    public static ActionSession ActiveSession { get; set; }

    public ViewGroup Workspace { get; }
    public Document Document { get; }

    public ActionSession(ViewGroup workspace, Document document)
    {
      Workspace = workspace;
      Document = document;
    }
  }
}
