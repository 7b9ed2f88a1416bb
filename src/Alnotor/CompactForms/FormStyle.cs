/*
 * Holds how forms look: colours, resource ids and two sets of fonts, defaults and current ones, in
 * a static CurrentStyle that other classes read. ApplyFont puts a font's size, unit, family and
 * style on a text view, and Font describes one such font.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Alnotor.CompactForms
{
  /// <summary>Стиль форм: цвета, ресурсы и шрифты.</summary>
  public class FormStyle
  {
    public FormStyle(Resources resources)
    {
    }

    /// <summary>
    /// Null until it is set; ApplyFont then styles only when a font is passed in explicitly.
    /// </summary>
    public static FormStyle CurrentStyle { get; set; }

    public Color BackColor { get; set; }
    public Color ForeColor { get; set; }
    public int ButtonBackgroundResId { get; set; }
    public int FlatButtonGreenBackgroundResId { get; set; }
    public int FlatButtonBlueBackgroundResId { get; set; }
    public int FlatButtonGreyBackgroundResId { get; set; }
    public int SlideDownAnimationResId { get; set; }
    public int SlideUpAnimationResId { get; set; }
    public int CheckBoxButtonResId { get; set; }
    public int ListItemSelected { get; set; }
    public int ToggleButton { get; set; }
    public int CollapseExpandResId { get; set; }
    public Font DefaultListFont { get; set; }
    public Font DefaultNormalFont { get; set; }
    public Font DefaultBiggerFont { get; set; }
    public Font DefaultLargeFont { get; set; }
    public Font ListFont { get; set; }
    public Font NormalFont { get; set; }
    public Font BiggerFont { get; set; }
    public Font LargeFont { get; set; }

    /// <summary>Шрифт текущего стиля: заданный, иначе крупный для кнопок и полей ввода, обычный для текста.</summary>
    internal static T ApplyFont<T>(T view, Font font = null) where T : TextView
    {
      // An explicit font wins; otherwise buttons and edit boxes get BiggerFont and other text
      // views get NormalFont. With no font and no CurrentStyle the view is left untouched.
      if (font == null && CurrentStyle != null)
      {
        if (view is Button || view is EditText)
          font = CurrentStyle.BiggerFont;
        else
          font = CurrentStyle.NormalFont;
      }
      if (font != null)
      {
        view.SetTextSize(font.Unit, font.Size);
        // Passing the style again to SetTypeface lets Android synthesise bold or italic when the
        // family lacks that variant.
        view.SetTypeface(Typeface.Create(font.FamilyName, font.Style), font.Style);
      }
      return view;
    }
  }

  public class Font
  {
    /// <summary>
    /// The short form uses sp units, which scale with the user's text size setting.
    /// </summary>
    public Font(string familyName, float size, TypefaceStyle style) : this(familyName, size, ComplexUnitType.Sp, style, false)
    {
    }

    public Font(string familyName, float size, ComplexUnitType unit, TypefaceStyle style, bool flag)
    {
      FamilyName = familyName;
      Size = size;
      Unit = unit;
      Style = style;
    }

    public string FamilyName { get; }
    public float Size { get; }
    public ComplexUnitType Unit { get; }
    public TypefaceStyle Style { get; }
  }
}
