using System.Windows.Input;

namespace BelvaLio.Components.Indicator;

/// <summary>
/// Ring gauge of a counting progress: the arc covers ProgressPercent (a ratio, 0 to 1) of the
/// circle in ProgressColor, with the percentage in the middle. When ClickCommand is set, a tap on
/// the gauge runs it (once: the gauge takes the tap, so the tap recognizer its parent may carry for
/// the same command does not run it again).
/// </summary>
public class QuantityIndicator : ContentView
{
    public static readonly BindableProperty IndicatorWidthProperty = BindableProperty.Create(
        nameof(IndicatorWidth), typeof(double), typeof(QuantityIndicator), 100d,
        propertyChanged: (b, o, n) => ((QuantityIndicator)b)._graphicsView.WidthRequest = (double)n);

    public static readonly BindableProperty IndicatorHeightProperty = BindableProperty.Create(
        nameof(IndicatorHeight), typeof(double), typeof(QuantityIndicator), 100d,
        propertyChanged: (b, o, n) => ((QuantityIndicator)b)._graphicsView.HeightRequest = (double)n);

    public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(
        nameof(ProgressColor), typeof(Color), typeof(QuantityIndicator), null, propertyChanged: Redraw);

    public static readonly BindableProperty ProgressPercentProperty = BindableProperty.Create(
        nameof(ProgressPercent), typeof(double), typeof(QuantityIndicator), 0d, propertyChanged: Redraw);

    public static readonly BindableProperty PointerWidthProperty = BindableProperty.Create(
        nameof(PointerWidth), typeof(double), typeof(QuantityIndicator), 8d, propertyChanged: Redraw);

    public static readonly BindableProperty TextSizeProperty = BindableProperty.Create(
        nameof(TextSize), typeof(double), typeof(QuantityIndicator), 15d, propertyChanged: Redraw);

    public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(
        nameof(ClickCommand), typeof(ICommand), typeof(QuantityIndicator), null,
        propertyChanged: (b, o, n) => ((QuantityIndicator)b).OnClickCommandChanged());

    private readonly GraphicsView _graphicsView;
    private TapGestureRecognizer? _tap;

    public QuantityIndicator()
    {
        _graphicsView = new GraphicsView
        {
            Drawable = new RingDrawable(this),
            WidthRequest = IndicatorWidth,
            HeightRequest = IndicatorHeight,
            HorizontalOptions = LayoutOptions.Center
        };
        Content = _graphicsView;
        SemanticProperties.SetDescription(_graphicsView, PercentText);
    }

    public double IndicatorWidth
    {
        get => (double)GetValue(IndicatorWidthProperty);
        set => SetValue(IndicatorWidthProperty, value);
    }

    public double IndicatorHeight
    {
        get => (double)GetValue(IndicatorHeightProperty);
        set => SetValue(IndicatorHeightProperty, value);
    }

    public Color? ProgressColor
    {
        get => (Color?)GetValue(ProgressColorProperty);
        set => SetValue(ProgressColorProperty, value);
    }

    /// <summary>
    /// Ratio done, 0 to 1 (InventStats.ProgressPercent); shown as a percentage.
    /// </summary>
    public double ProgressPercent
    {
        get => (double)GetValue(ProgressPercentProperty);
        set => SetValue(ProgressPercentProperty, value);
    }

    /// <summary>
    /// Thickness of the ring.
    /// </summary>
    public double PointerWidth
    {
        get => (double)GetValue(PointerWidthProperty);
        set => SetValue(PointerWidthProperty, value);
    }

    /// <summary>
    /// Font size of the percentage.
    /// </summary>
    public double TextSize
    {
        get => (double)GetValue(TextSizeProperty);
        set => SetValue(TextSizeProperty, value);
    }

    public ICommand? ClickCommand
    {
        get => (ICommand?)GetValue(ClickCommandProperty);
        set => SetValue(ClickCommandProperty, value);
    }

    /// <summary>
    /// The text the gauge shows, e.g. "60 %" for 0.6.
    /// </summary>
    private string PercentText => $"{Math.Round(Math.Clamp(ProgressPercent, 0, 1) * 100)} %";

    private static void Redraw(BindableObject bindable, object oldValue, object newValue)
    {
        var indicator = (QuantityIndicator)bindable;
        // The drawn percentage is also the gauge's description, as screen readers read it.
        SemanticProperties.SetDescription(indicator._graphicsView, indicator.PercentText);
        indicator._graphicsView.Invalidate();
    }

    /// <summary>
    /// The gauge takes taps only once it has a command, so inside a list row without one the tap
    /// still selects the row.
    /// </summary>
    private void OnClickCommandChanged()
    {
        if (_tap != null)
            return;

        _tap = new TapGestureRecognizer();
        _tap.Tapped += (s, e) =>
        {
            if (ClickCommand?.CanExecute(null) == true)
                ClickCommand.Execute(null);
        };
        GestureRecognizers.Add(_tap);
    }

    private sealed class RingDrawable(QuantityIndicator owner) : IDrawable
    {
        public void Draw(ICanvas canvas, RectF dirtyRect)
        {
            var stroke = (float)owner.PointerWidth;
            var size = Math.Min(dirtyRect.Width, dirtyRect.Height) - stroke;
            if (size <= 0)
                return;

            var x = dirtyRect.Center.X - size / 2;
            var y = dirtyRect.Center.Y - size / 2;
            var color = owner.ProgressColor ?? Colors.Gray;
            var ratio = (float)Math.Clamp(owner.ProgressPercent, 0, 1);

            canvas.StrokeSize = stroke;
            canvas.StrokeColor = Colors.LightGray;
            canvas.DrawEllipse(x, y, size, size);

            canvas.StrokeColor = color;
            if (ratio >= 1)
                canvas.DrawEllipse(x, y, size, size);
            else if (ratio > 0)
                // Angles in degrees, counter-clockwise from 3 o'clock: from the top, clockwise.
                canvas.DrawArc(x, y, size, size, 90, 90 - 360 * ratio, true, false);

            canvas.FontColor = color;
            canvas.FontSize = (float)owner.TextSize;
            canvas.DrawString(owner.PercentText, dirtyRect, HorizontalAlignment.Center, VerticalAlignment.Center);
        }
    }
}
