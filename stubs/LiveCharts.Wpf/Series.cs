// Stand-in for the LiveCharts.Wpf series and charts (not served: NuGet has only LiveChartsCore 2): plain WPF elements that hold what the parts set.
using System;
using System.Windows;
using System.Windows.Controls;

namespace LiveCharts.Wpf
{
    public abstract class Series : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(Series), new PropertyMetadata(null));

        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
            nameof(Values), typeof(IChartValues), typeof(Series), new PropertyMetadata(null));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public IChartValues Values
        {
            get => (IChartValues)GetValue(ValuesProperty);
            set => SetValue(ValuesProperty, value);
        }

        public bool DataLabels { get; set; }

        /// <summary>Turns a point into the text of its label.</summary>
        public Func<ChartPoint, string> LabelPoint { get; set; }

        public int ScalesXAt { get; set; }

        public int ScalesYAt { get; set; }

        /// <summary>Brush of the series' labels.</summary>
        public System.Windows.Media.Brush Foreground { get; set; }
    }

    public class PieSeries : Series
    {
        /// <summary>How far the slice is pulled out of the pie, in pixels.</summary>
        public double PushOut { get; set; }
    }

    public class ColumnSeries : Series
    {
    }

    public class StackedColumnSeries : Series
    {
    }

    public class LineSeries : Series
    {
    }

    public delegate void DataClickHandler(object sender, ChartPoint chartPoint);

    /// <summary>A pie chart; each series is one slice.</summary>
    public class PieChart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            nameof(Series), typeof(SeriesCollection), typeof(PieChart), new PropertyMetadata(null));

        public SeriesCollection Series
        {
            get => (SeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }

        public event DataClickHandler DataClick;
    }
}
