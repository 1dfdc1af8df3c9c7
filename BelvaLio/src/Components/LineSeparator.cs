namespace BelvaLio.Components;

/// <summary>
/// A one-pixel horizontal line in SecondaryBorderColor, between list rows.
/// </summary>
public class LineSeparator : BoxView
{
    public LineSeparator()
    {
        HeightRequest = 1;
        SetDynamicResource(ColorProperty, "SecondaryBorderColor");
    }
}
