/*
 * Draws a Microcharts chart on a SkiaSharp canvas and wraps it with a header, a loading indicator
 * and a row of range buttons. The header and button texts come from the view's own bindable
 * properties, so a parent page can set or bind them. Each button records its range index and
 * passes it to SetTimeCommand. When the binding context becomes a ChartItem, its chart replaces
 * the current one and the canvas is repainted.
 */
using System.Collections.Generic;
using IxleNo;
using LastVersionUA.Microcharts;
using Microcharts;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace LastVersionUA.Views.AHU.Views
{
    /// <summary>
    /// Air-quality history chart of the start page: a header, the chart and four range buttons
    /// (hour "0", day "1", week "2", month "3"). A button sets SelectedTimePiece and runs
    /// SetTimeCommand, which loads the entries and sets a new ChartItem as binding context.
    /// </summary>
    public class MicrochartView : ContentView
    {
        /// <summary>
        /// These have no default value, so the header and the buttons stay blank until the page
        /// gives them text.
        /// </summary>
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(MicrochartView));
        public static readonly BindableProperty HourTextProperty = BindableProperty.Create(nameof(HourText), typeof(string), typeof(MicrochartView));
        public static readonly BindableProperty DayTextProperty = BindableProperty.Create(nameof(DayText), typeof(string), typeof(MicrochartView));
        public static readonly BindableProperty WeekTextProperty = BindableProperty.Create(nameof(WeekText), typeof(string), typeof(MicrochartView));
        public static readonly BindableProperty MonthTextProperty = BindableProperty.Create(nameof(MonthText), typeof(string), typeof(MicrochartView));
        // A new view loads until its entries are in (CreateChartAsync clears it; the start page
        // replaces a placeholder that is still loading).
        public static readonly BindableProperty IsDataLoadingProperty = BindableProperty.Create(nameof(IsDataLoading), typeof(bool), typeof(MicrochartView), true);

        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
        public string HourText { get => (string)GetValue(HourTextProperty); set => SetValue(HourTextProperty, value); }
        public string DayText { get => (string)GetValue(DayTextProperty); set => SetValue(DayTextProperty, value); }
        public string WeekText { get => (string)GetValue(WeekTextProperty); set => SetValue(WeekTextProperty, value); }
        public string MonthText { get => (string)GetValue(MonthTextProperty); set => SetValue(MonthTextProperty, value); }
        public bool IsDataLoading { get => (bool)GetValue(IsDataLoadingProperty); set => SetValue(IsDataLoadingProperty, value); }

        public string ChartValType { get; set; }
        /// <summary>
        /// "0" is the hour button's index, so UpdateChart called before any tap reloads the hour
        /// range.
        /// </summary>
        public string SelectedTimePiece { get; private set; } = "0";
        public Command SetTimeCommand { get; set; }
        public List<ChartElement> Elements { get; set; }
        public Chart Chart { get; private set; }

        private readonly SKCanvasView canvas = new SKCanvasView { HeightRequest = 200 };

        public MicrochartView(Chart chart)
        {
            Chart = chart;
            // Draws whatever Chart holds at paint time, at the canvas's pixel size; while Chart is
            // null the canvas stays empty.
            canvas.PaintSurface += (s, e) => Chart?.Draw(e.Surface.Canvas, e.Info.Width, e.Info.Height);

            var header = new Label { HorizontalOptions = LayoutOptions.Center };
            // Binding to this, not to the BindingContext, keeps the header working after the
            // context is replaced by a ChartItem.
            header.SetBinding(Label.TextProperty, new Binding(nameof(HeaderText), source: this));
            var loading = new ActivityIndicator();
            loading.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsDataLoading), source: this));

            var ranges = new Grid();
            var texts = new[] { nameof(HourText), nameof(DayText), nameof(WeekText), nameof(MonthText) };
            for (int i = 0; i < texts.Length; i++)
            {
                // A copy per pass is needed: a lambda capturing i would see 4 for every button
                // once the loop ends; with the copy, the third button sends "2".
                var piece = i.ToString();
                var button = new Button();
                button.SetBinding(Button.TextProperty, new Binding(texts[i], source: this));
                button.Clicked += (s, e) =>
                {
                    // Stored before Execute, so a later UpdateChart repeats the range the user
                    // picked.
                    SelectedTimePiece = piece;
                    SetTimeCommand?.Execute(piece);
                };
                // The buttons fill columns 0 to 3, hour to month from left to right.
                Grid.SetColumn(button, i);
                ranges.Children.Add(button);
            }
            Content = new StackLayout { Children = { header, loading, canvas, ranges } };
        }

        /// <summary>Loads the selected range again (the start page calls it when new history arrives).</summary>
        public void UpdateChart() => SetTimeCommand?.Execute(SelectedTimePiece);

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Other context types leave the old chart in place; InvalidateSurface is required
            // because the canvas does not notice that Chart changed.
            if (BindingContext is ChartItem item)
            {
                Chart = item.Chart;
                canvas.InvalidateSurface();
            }
        }
    }
}
