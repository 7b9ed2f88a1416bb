/*
 * Keeps the forms of the main activity as a stack in which only the top form's view is attached to
 * OwnerForm.FormLayout. Show and Close run their changes through InvokeIfNeeded. They detach the
 * old top view before changing the list and activate the new top afterwards, which also sets the
 * title and the camera button. OwnerForm must be set before any form is shown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.OS;
using Android.Util;

namespace Alnotor.CompactForms
{
  /// <summary>Стек форм внутри главной activity; показывается только верхняя форма.</summary>
  public static class FormStack
  {
    private static readonly List<Form> Forms = new List<Form>();

    public static SessionStorage Session { get; } = new SessionStorage();

    public static MainActivity OwnerForm { get; set; }

    /// <summary>Activity на переднем плане (её ставит каждая activity в OnResume): владелец сообщений без владельца.</summary>
    public static Android.App.Activity CurrentActivity { get; set; }

    public static DisplayMetrics DisplayMetrics { get; private set; }

    public static int StackCount
    {
      get { return Forms.Count; }
    }

    public static Form ActiveForm
    {
      get { return Forms.Count == 0 ? null : Forms[Forms.Count - 1]; }
    }

    public static event EventHandler Closed;

    internal static bool IsMainThread
    {
      // The main thread is the one whose looper is the main looper.
      get { return Looper.MyLooper() == Looper.MainLooper; }
    }

    public static void Show(Type formType, bool wait = true)
    {
      InvokeIfNeeded(() =>
      {
        // The form is constructed inside the UI action, so its constructor runs there; the type
        // needs a public parameterless constructor.
        var form = (Form)Activator.CreateInstance(formType);
        Detach();
        Forms.Add(form);
        Activate();
        // Load runs after the view is attached, so OnLoad already sees this form as ActiveForm.
        form.Load();
      }, wait);
    }

    internal static void Close(Form form)
    {
      InvokeIfNeeded(() =>
      {
        int index = Forms.IndexOf(form);
        if (index < 0)
          return;
        // Only removing the top form changes what is shown; a form further down is just dropped.
        // Closing C in [A, B, C] detaches C and attaches B.
        bool top = index == Forms.Count - 1;
        if (top)
          Detach();
        Forms.RemoveAt(index);
        if (top)
          Activate();
        // Closed is raised with the closed form as sender, after the new top form is shown.
        form.NotifyClosed();
        Closed?.Invoke(form, EventArgs.Empty);
      }, false);
    }

    public static void ClearFormStack()
    {
      Detach();
      Forms.Clear();
    }

    public static void InvokeIfNeeded(Action action, bool wait)
    {
      if (IsMainThread)
      {
        action();
        return;
      }
      if (!wait)
      {
        new Handler().Post(action);
        return;
      }
      // With wait the caller blocks until the action ends, and finally sets the event even when
      // the action throws, so the caller is released either way.
      using (var done = new ManualResetEventSlim())
      {
        new Handler().Post(() =>
        {
          try
          {
            action();
          }
          finally
          {
            done.Set();
          }
        });
        done.Wait();
      }
    }

    public static void Invoke(Delegate method, bool wait)
    {
      InvokeIfNeeded(() => method.DynamicInvoke(), wait);
    }

    /// <summary>Перечитывает размеры экрана (после поворота).</summary>
    public static void UpdateDisplayMetricsParams()
    {
      var metrics = new DisplayMetrics();
      OwnerForm.WindowManager.DefaultDisplay.GetMetrics(metrics);
      DisplayMetrics = metrics;
    }

    public static void DefferedInvalidateAllViews(int count, int delayMs)
    {
      var handler = new Handler();
      for (int i = 1; i <= count; i++)
        handler.PostDelayed(() => ActiveForm?.View.Invalidate(), i * delayMs);
    }

    private static void Detach()
    {
      if (ActiveForm != null)
        MessageBox.Remove(ActiveForm.View);
    }

    /// <summary>Показывает верхнюю форму: её view, заголовок, кнопку камеры для форм со сканером.</summary>
    private static void Activate()
    {
      var owner = OwnerForm;
      var form = ActiveForm;
      if (form != null)
      {
        owner.FormLayout.AddView(form.View);
        if (form.Text != null)
          owner.ActionBarManager?.SetTitle(form.Text);
      }
      // The floating button is shown only for a form that uses the scanner, on a device without a
      // hardware scanner and with a camera; every other case, including an empty stack, hides it.
      if (form != null && form.NeedsScanner && !owner.IsHardScannerPresent)
      {
        owner.InitGlobalCameraScannerIfNeed();
        if (owner.HasCamera)
          owner.ShowFloatingButton();
      }
      else
        owner.HideFloatingButton();
    }
  }
}
