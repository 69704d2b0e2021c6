// Stand-in for the LiveCharts core types (LiveCharts package; NuGet serves only LiveChartsCore 2, whose API differs): chart values and the points read back from them.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LiveCharts
{
    public interface IChartValues : IList
    {
    }

    /// <summary>The values one series plots.</summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
    }

    /// <summary>The series a chart shows.</summary>
    public class SeriesCollection : ObservableCollection<Wpf.Series>
    {
    }

    /// <summary>One plotted value, as handed to label formatters and click handlers.</summary>
    public class ChartPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>Share of the point in its pie (0 to 1).</summary>
        public double Participation { get; set; }

        /// <summary>The value the point was made from.</summary>
        public object Instance { get; set; }

        public Wpf.Series SeriesView { get; set; }

        /// <summary>The chart the point is drawn in.</summary>
        public object ChartView { get; set; }
    }
}

namespace LiveCharts.Defaults
{
    /// <summary>A value that tells the chart when it changes.</summary>
    public class ObservableValue : INotifyPropertyChanged
    {
        private double _value;

        public ObservableValue()
        {
        }

        public ObservableValue(double value)
        {
            _value = value;
        }

        public double Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
