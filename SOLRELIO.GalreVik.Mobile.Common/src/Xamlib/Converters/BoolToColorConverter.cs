/*
 * Picks a Color for a bound bool from a converter parameter written as "trueColor|falseColor".
 * Each part is trimmed and is either a color string parsed with the invariant culture, or "sr:"
 * followed by a key in the current application's resources. A missing value, a missing parameter
 * or no matching part returns Binding.DoNothing, so the target keeps its value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Converters;

public class BoolToColorConverter : IValueConverter
{
    [UnconditionalSuppressMessage("Trimming",
      "IL2026",
      Justification = "Ce convertisseur n'effectue aucun accès dynamique ou réflexion.")]
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    Color? color = null;
    if(parameter is string colors && !string.IsNullOrEmpty(colors)
      && value is bool isTrue)
    {
      string[] colorNames = colors.Split('|');
      // The first part is read for true and the second for false, so "Red|sr:Muted" with false
      // looks up the resource key Muted.
      if (isTrue)
      {
        color = GetColor(colorNames[0].Trim());
      }
      else if(colorNames.Length >= 2)
      {
        color = GetColor(colorNames[1].Trim());
      }
    }
    // A one-part parameter such as "Red" gives no color for false.
    return color ?? Binding.DoNothing;
  }

  public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    => throw new NotSupportedException();

  private static Color? GetColor(string name)
  {
    if (string.IsNullOrEmpty(name))
    {
      return null;
    }
    if (name.StartsWith("sr:"))
    {
      string resourceName = name[3..];
      if (string.IsNullOrEmpty(resourceName))
      {
        throw new ArgumentException("The color resource name is empty.");
      }
      return (Color?)Application.Current?.Resources[resourceName];
    }
    ColorTypeConverter converter = new();
    return (Color)converter.ConvertFromInvariantString(name)!;
  }
}
