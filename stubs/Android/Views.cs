// Stand-in for Android (Mono.Android + support libraries): views, widgets, graphics; views print as text lines.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
  /// <summary>
  /// Imitates Android views, widgets and graphics for a text screen. The view tree is inflated from
  /// layout XML files. While the screen is drawn, each visible view adds its printed lines and
  /// takes a full-width, 40 px high place from them. Setters that change what is printed call
  /// Device.Changed. Styling calls such as padding, colours and typefaces are accepted and have no
  /// effect.
  /// </summary>
  public enum ViewStates
  {
    Visible = 0,
    Invisible = 4,
    Gone = 8
  }

  [Flags]
  public enum GravityFlags
  {
    Start = 8388611,
    End = 8388613
  }

  public enum SoftInput
  {
    StateAlwaysHidden = 3,
    AdjustPan = 32
  }

  public enum ShowAsAction
  {
    Always = 2
  }

  public enum KeyEventActions
  {
    Down = 0,
    Up = 1
  }

  public enum MotionEventActions
  {
    Down = 0,
    Up = 1
  }

  public enum Keycode
  {
    Back = 4,
    Num0 = 7, Num1, Num2, Num3, Num4, Num5, Num6, Num7, Num8, Num9,
    Star = 17,
    Pound = 18,
    DpadUp = 19,
    DpadDown = 20,
    DpadLeft = 21,
    DpadRight = 22,
    DpadCenter = 23,
    VolumeUp = 24,
    VolumeDown = 25,
    Camera = 27,
    Tab = 61,
    Enter = 66,
    Del = 67,
    Escape = 111,
    F1 = 131, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
  }

  public class KeyEvent(long downTime, long eventTime, KeyEventActions action, Keycode code, int repeat) : Java.Lang.Object
  {
    public KeyEventActions Action => action;
    public Keycode KeyCode => code;
    public long EventTime => eventTime;
    public long DownTime => downTime;
    public int RepeatCount => repeat;
  }

  public sealed class MotionEvent : Java.Lang.Object
  {
    internal MotionEvent(MotionEventActions action, float x, float y)
    {
      Action = action;
      RawX = x;
      RawY = y;
    }

    public MotionEventActions Action { get; }
    public float RawX { get; }
    public float RawY { get; }
  }

  public interface IViewParent;

  public interface IMenuItem
  {
    bool HasSubMenu { get; }
    int GroupId { get; }
    int ItemId { get; }
    int Order { get; }
    Java.Lang.ICharSequence TitleFormatted { get; }
    Drawable Icon { get; }
    bool IsVisible { get; }
    IMenuItem SetIcon(Drawable icon);
    void SetShowAsAction(ShowAsAction actionEnum);
    IMenuItem SetVisible(bool visible);
  }

  public interface IMenu
  {
    int Size();
    IMenuItem GetItem(int index);
    IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
  }

  /// <summary>A toolbar's menu; its items are not drawn.</summary>
  sealed class Menu : Java.Lang.Object, IMenu
  {
    sealed class Item : Java.Lang.Object, IMenuItem
    {
      public bool HasSubMenu => false;
      public int GroupId { get; set; }
      public int ItemId { get; set; }
      public int Order { get; set; }
      public Java.Lang.ICharSequence TitleFormatted { get; set; }
      public Drawable Icon { get; set; }
      public bool IsVisible { get; set; } = true;
      public void SetShowAsAction(ShowAsAction actionEnum) { }

      public IMenuItem SetIcon(Drawable icon)
      {
        Icon = icon;
        return this;
      }

      public IMenuItem SetVisible(bool visible)
      {
        IsVisible = visible;
        return this;
      }
    }

    readonly List<IMenuItem> items = new List<IMenuItem>();
    public int Size() => items.Count;
    public IMenuItem GetItem(int index) => items[index];

    /// <summary>
    /// Items stay in the order they were added, and the order argument is only stored; Android's
    /// menu sorts its items by their order value, so GetItem indexes can differ from Android's.
    /// </summary>
    public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title)
    {
      var i = new Item { GroupId = groupId, ItemId = itemId, Order = order, TitleFormatted = title };
      items.Add(i);
      return i;
    }
  }

  public class Display : Java.Lang.Object
  {
    internal Display() { }
    public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.Fill();
  }

  public interface IWindowManager
  {
    Display DefaultDisplay { get; }
  }

  public abstract class Window : Java.Lang.Object
  {
    internal sealed class Phone : Window
    {
      internal Phone(Context context) : base(context) { }
    }

    View content;
    Window(Context context) { DecorView = new FrameLayout(context); }
    public ViewGroup DecorView { get; }

    /// <summary>There is no soft keyboard to adjust for.</summary>
    public void SetSoftInputMode(SoftInput mode) { }

    internal void SetContent(View view)
    {
      if (content != null)
        DecorView.RemoveView(content);
      content = view;
      DecorView.AddView(view, 0);
    }
  }

  /// <summary>Builds views from Resources/layout/*.xml of the app.</summary>
  public abstract class LayoutInflater : Java.Lang.Object
  {
    sealed class Of : LayoutInflater;

    Context context;
    public static LayoutInflater From(Context context) => new Of { context = context };

    public View Inflate(int resource, ViewGroup root)
    {
      var v = Make(XElement(Device.ResName(resource)));
      root?.AddView(v);
      return root ?? v;
    }

    static System.Xml.Linq.XElement XElement(string name) => System.Xml.Linq.XElement.Load(Path.Combine(Device.AppDir, "Resources", name + ".xml"));

    View Make(System.Xml.Linq.XElement e)
    {
      var name = e.Name.LocalName;
      View v = name switch
      {
        "LinearLayout" => new LinearLayout(context),
        "RelativeLayout" => new RelativeLayout(context),
        "FrameLayout" => new FrameLayout(context),
        "TextView" => new TextView(context),
        "ImageView" => new ImageView(context),
        "android.support.v4.widget.DrawerLayout" => new Support.V4.Widget.DrawerLayout(context),
        "android.support.v7.widget.Toolbar" => new Support.V7.Widget.Toolbar(context),
        "android.support.design.widget.NavigationView" => new Support.Design.Widget.NavigationView(context),
        _ => throw new Java.Lang.Throwable("android.view.InflateException: Error inflating class " + name)
      };
      string At(string a) => (string)e.Attribute(Device.A + a);
      if (At("id") is string id)
        v.Id = Device.ResId("id/" + id.Substring(id.IndexOf('/') + 1));
      if (v is LinearLayout l)
        l.Orientation = At("orientation") == "vertical" ? Widget.Orientation.Vertical : Widget.Orientation.Horizontal;
      if (v is TextView t && At("text") is string text)
        t.Text = text.StartsWith("@string/") ? Device.Values.GetValueOrDefault(text.Substring(1)) : text;
      v.Visibility = At("visibility") == "gone" ? ViewStates.Gone : At("visibility") == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
      if (At("layout_gravity") is string g && e.Parent?.Name.LocalName.EndsWith("DrawerLayout") == true)
        v.LayoutParameters = new Support.V4.Widget.DrawerLayout.LayoutParams(-1, -1, (int)(g == "end" || g == "right" ? GravityFlags.End : GravityFlags.Start));
      foreach (var c in e.Elements())
        ((ViewGroup)v).AddView(Make(c));
      return v;
    }
  }

  /// <summary>A view; while the screen is drawn it gets a place: each printed line is 40 px high and full width.</summary>
  public class View : Java.Lang.Object
  {
    ViewStates visibility;
    EventHandler click;
    internal int X, Y, W, H;
    public View(Context context) { Context = context; }
    public Context Context { get; }
    public int Id { get; set; } = -1;
    public IViewParent Parent { get; internal set; }
    public Drawable Background { get; set; }
    public string ContentDescription { get; set; }
    public ViewGroup.LayoutParams LayoutParameters { get; set; }
    public bool Clickable { get; set; }
    public bool IsFocused => Device.Focus == this;
    public int Width => W;
    public int Height => H;
    public View FindViewById(int id) => Find(id);
    public void Invalidate() => Device.Changed();

    /// <summary>Layout is not computed: padding, colours and insets have no effect on the text screen.</summary>
    public void SetPadding(int left, int top, int right, int bottom) { }
    public void SetBackgroundColor(Color color) { }
    public void SetFitsSystemWindows(bool fitSystemWindows) { }

    public ViewStates Visibility
    {
      get => visibility;
      set
      {
        visibility = value;
        Device.Changed();
      }
    }

    public event EventHandler Click
    {
      add
      {
        click += value;
        Clickable = true;
      }
      remove => click -= value;
    }

    public bool PerformClick()
    {
      click?.Invoke(this, EventArgs.Empty);
      return click != null;
    }

    public bool RequestFocus()
    {
      // Focus is always taken and true is returned here; Android returns false and leaves focus
      // unchanged for a view that cannot take focus.
      Device.Focus = this;
      return true;
    }

    public void GetLocationOnScreen(int[] location)
    {
      location[0] = X;
      location[1] = Y;
    }

    internal virtual View Find(int id) => Id == id ? this : null;
    internal virtual void Draw(List<string> lines, List<View> shown) { }

    internal void Layout(List<string> lines, List<View> shown)
    {
      X = 0;
      Y = lines.Count * 40;
      W = Device.Width;
      if (visibility == ViewStates.Visible)
      {
        shown.Add(this);
        Draw(lines, shown);
      }
      H = lines.Count * 40 - Y;
    }
  }

  public abstract class ViewGroup(Context context) : View(context), IViewParent
  {
    public class LayoutParams : Java.Lang.Object
    {
      public const int MatchParent = -1;
      public const int WrapContent = -2;

      public LayoutParams(int width, int height)
      {
        Width = width;
        Height = height;
      }

      public int Width { get; set; }
      public int Height { get; set; }
    }

    readonly List<View> children = new List<View>();
    public int ChildCount => Kids().Length;
    public View GetChildAt(int index) => Kids().ElementAtOrDefault(index);
    public void AddView(View child) => AddView(child, -1, null);
    public void AddView(View child, int index) => AddView(child, index, null);
    public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

    public void AddView(View child, int index, LayoutParams @params)
    {
      if (child.Parent != null)
        throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
      if (@params != null)
        child.LayoutParameters = @params;
      lock (children)
        children.Insert(index < 0 ? children.Count : index, child);
      child.Parent = this;
      Device.Changed();
    }

    public void RemoveView(View view)
    {
      lock (children)
        if (children.Remove(view))
          view.Parent = null;
      Device.Changed();
    }

    public void RemoveAllViews()
    {
      foreach (var c in Kids())
        RemoveView(c);
    }

    internal View[] Kids()
    {
      lock (children)
        return children.ToArray();
    }

    internal virtual IEnumerable<View> Order() => Kids();
    internal override View Find(int id) => base.Find(id) ?? Kids().Select(c => c.Find(id)).FirstOrDefault(v => v != null);

    internal override void Draw(List<string> lines, List<View> shown)
    {
      foreach (var c in Order())
        c.Layout(lines, shown);
    }
  }
}

namespace Android.Text
{
  [Flags]
  public enum InputTypes
  {
    ClassText = 1,
    TextVariationPassword = 128
  }
}

namespace Android.Widget
{
  using Android.Views;

  public enum Orientation
  {
    Horizontal = 0,
    Vertical = 1
  }

  public enum LayoutRules
  {
    Above = 2,
    AlignParentBottom = 12
  }

  public enum ToastLength
  {
    Long = 1
  }

  public class Toast : Java.Lang.Object
  {
    string text;
    /// <summary>
    /// The duration is ignored, and Show prints the text at once; Android shows the toast on screen
    /// for the chosen length of time.
    /// </summary>
    public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
    public void Show() => Device.Print("[toast] " + text);
  }

  public class FrameLayout(Context context) : ViewGroup(context);

  public class LinearLayout(Context context) : ViewGroup(context)
  {
    public new class LayoutParams(int width, int height) : ViewGroup.LayoutParams(width, height);

    public Orientation Orientation { get; set; }
  }

  /// <summary>Children aligned to the parent's bottom are printed last.</summary>
  public class RelativeLayout(Context context) : ViewGroup(context)
  {
    public new class LayoutParams(int w, int h) : ViewGroup.LayoutParams(w, h)
    {
      internal bool Bottom;
      public void AddRule(LayoutRules verb) => AddRule(verb, -1);
      /// <summary>
      /// Only AlignParentBottom is recorded, and the subject is ignored; Android also places
      /// children by Above and other rules relative to the subject view, which has no effect in
      /// this stub.
      /// </summary>
      public void AddRule(LayoutRules verb, int subject) => Bottom |= verb == LayoutRules.AlignParentBottom;
    }

    internal override IEnumerable<View> Order() => Kids().OrderBy(c => (c.LayoutParameters as LayoutParams)?.Bottom == true);
  }

  /// <summary>Prints one line per text line; `[text]` when clickable.</summary>
  public class TextView(Context context) : View(context)
  {
    string text, hint;
    float size = 16 * Device.Density; // the theme's body text
    public InputTypes InputType { get; set; }
    public void SetTextSize(ComplexUnitType unit, float size) => this.size = unit == ComplexUnitType.Px ? size : size * Device.Density;
    public void SetTypeface(Typeface tf, TypefaceStyle style) { }

    public string Text
    {
      get => text ?? "";
      set
      {
        text = value;
        Device.Changed();
      }
    }

    public string Hint
    {
      get => hint;
      set
      {
        hint = value;
        Device.Changed();
      }
    }

    /// <summary>A size other than the theme's is printed after each line: `text {20sp}`.</summary>
    internal override void Draw(List<string> lines, List<View> shown)
    {
      var mark = size == 16 * Device.Density ? "" : " {" + MathF.Round(size / Device.Density, 1) + "sp}";
      if (!Clickable && !(this is Button))
        lines.AddRange(Text.Split('\n').Select(s => s.TrimEnd('\r')).Where(s => s.Trim() != "").Select(s => s + mark));
      else if (Text != "")
        lines.Add("[" + Text.Replace('\n', ' ') + "]" + mark);
    }
  }

  public class Button : TextView
  {
    public Button(Context context) : base(context) { Clickable = true; }
  }

  /// <summary>Prints `[edit: text_]`, `[edit: Hint]` when empty, `*` per character for passwords.</summary>
  public class EditText(Context context) : TextView(context)
  {
    internal override void Draw(List<string> lines, List<View> shown) => lines.Add("[edit: " + (Text == "" ? Hint
      : ((InputType & InputTypes.TextVariationPassword) != 0 ? new string('*', Text.Length) : Text.Replace('\n', ' ')) + "_") + "]");
  }

  /// <summary>Pictures are not printed.</summary>
  public class ImageView(Context context) : View(context)
  {
    public Drawable Drawable { get; private set; }
    public void SetImageBitmap(Bitmap bm) => Drawable = new BitmapDrawable(bm);
  }
}

namespace Android.Graphics
{
  public enum TypefaceStyle
  {
    Normal = 0,
    Bold = 1
  }

  public struct Color
  {
    /// <summary>
    /// The colour components are discarded, so every Color in this stub is the same value, unlike
    /// Xamarin's Color, which keeps its red, green, blue and alpha parts.
    /// </summary>
    public Color(int r, int g, int b) { }
    public static Color White => new Color(255, 255, 255);
    public static Color Black => new Color(0, 0, 0);
  }

  /// <summary>Glyphs are not drawn, so a face has nothing to load.</summary>
  public class Typeface : Java.Lang.Object
  {
    public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface();
  }

  /// <summary>Only the size of a picture is known.</summary>
  public sealed class Bitmap : Java.Lang.Object
  {
    internal Bitmap(int width, int height)
    {
      Width = width;
      Height = height;
    }

    public int Width { get; }
    public int Height { get; }
    public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight);
  }

  public class BitmapFactory
  {
    public class Options : Java.Lang.Object
    {
      public bool InScaled { get; set; } = true;
    }

    public static Bitmap DecodeResource(Resources res, int id) => DecodeResource(res, id, null);

    /// <summary>The app's drawables and mipmaps are missing art: a blank 48dp square.</summary>
    public static Bitmap DecodeResource(Resources res, int id, Options opts)
    {
      var kind = Device.ResName(id);
      var side = (int)(48 * (opts?.InScaled == false ? 1 : Device.Density));
      return kind.StartsWith("drawable/") || kind.StartsWith("mipmap/") ? new Bitmap(side, side) : null;
    }

    /// <summary>Reads the size from a PNG header; null when there is no such file or it is no PNG.</summary>
    public static Bitmap DecodeFile(string pathName)
    {
      if (!File.Exists(pathName))
        return null;
      var b = File.ReadAllBytes(pathName);
      // Android's decoder also reads JPEG, WebP and other formats, which give null here.
      return b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G'
        ? new Bitmap(BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20))) : null;
    }
  }
}

namespace Android.Graphics.Drawables
{
  public abstract class Drawable : Java.Lang.Object;

  public class BitmapDrawable : Drawable
  {
    /// <summary>
    /// The bitmap is dropped, unlike Android's BitmapDrawable, which keeps it and returns it from
    /// its Bitmap property.
    /// </summary>
    public BitmapDrawable(Bitmap bitmap) { }
  }
}

namespace Android.Support.V4.Widget
{
  using Android.Views;

  /// <summary>Children with a gravity are drawers: printed over (after) the content only while open.</summary>
  public class DrawerLayout(Context context) : ViewGroup(context)
  {
    public new class LayoutParams(int width, int height, int gravity) : ViewGroup.LayoutParams(width, height)
    {
      public int Gravity { get; set; } = gravity;
    }

    bool open;

    /// <summary>
    /// The listener is never called here; Android calls its drawer open, close and slide callbacks.
    /// </summary>
    public void AddDrawerListener(V7.App.ActionBarDrawerToggle listener) { }
    /// <summary>
    /// One flag stands for all drawers, so the gravity is ignored. OpenDrawer opens every drawer,
    /// where Android opens only the drawer with the given gravity and answers IsDrawerOpen per
    /// drawer.
    /// </summary>
    public bool IsDrawerOpen(int drawerGravity) => open;
    public void OpenDrawer(int gravity) => Open(true);
    public void CloseDrawers() => Open(false);

    void Open(bool value)
    {
      open = value;
      Device.Changed();
    }

    static bool IsDrawer(View c) => (c.LayoutParameters as LayoutParams)?.Gravity > 0;
    internal override IEnumerable<View> Order() => open ? Kids().OrderBy(IsDrawer) : Kids().Where(c => !IsDrawer(c));
  }
}

namespace Android.Support.V7.Widget
{
  using Android.Views;

  /// <summary>Prints `# Title`, then its children.</summary>
  public class Toolbar(Context context) : ViewGroup(context)
  {
    string title;
    public IMenu Menu { get; } = new Menu();

    public string Title
    {
      get => title;
      set
      {
        title = value;
        Device.Changed();
      }
    }

    internal override void Draw(List<string> lines, List<View> shown)
    {
      if (!string.IsNullOrEmpty(title))
        lines.Add("# " + title);
      base.Draw(lines, shown);
    }
  }
}

namespace Android.Support.Design.Widget
{
  using Android.Views;

  /// <summary>Prints `&lt;menu&gt;`, then the header views and its other children.</summary>
  public class NavigationView(Context context) : FrameLayout(context)
  {
    readonly List<View> headers = new List<View>();
    public ColorStateList ItemTextColor { get; set; }
    public ColorStateList ItemIconTintList { get; set; }
    public View GetHeaderView(int index) => headers.ElementAtOrDefault(index);

    public View InflateHeaderView(int res)
    {
      var v = LayoutInflater.From(Context).Inflate(res, null);
      headers.Add(v);
      AddView(v);
      return v;
    }

    internal override void Draw(List<string> lines, List<View> shown)
    {
      lines.Add("<menu>");
      base.Draw(lines, shown);
    }
  }
}
