/*
 * Base view model for pie-chart widgets. Derived classes set NumberOfResults and implement
 * PopulateData, and the slices end up in the PieChart control. The constructor stores the optional
 * UserControl and runs PopulateData on a worker thread, with IsLoading raised around it. Work done
 * in a derived constructor body may not have happened yet when loading starts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using LiveCharts;
using LiveCharts.Wpf;

namespace ERP.Core.ViewModels.Widgets.Templates.Base
{
    public abstract class PieWidgetViewModel : BaseViewViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid>
    {
        private bool _isLoading;
        private PieChart _pieChart;
        public UserControl UserControl { get; set; }
        public abstract int NumberOfResults { get; set; }
        /// <summary>
        /// Percentage share that a customer must exceed to get its own slice in derived charts; it
        /// defaults to 5.
        /// </summary>
        public virtual int MinimumRequirment { get; set; } = 5;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        

        public PieChart PieChart
        {
            get 
            {
                // The chart control is created on first read when none has been assigned.
                if (_pieChart == null)
                {
                    _pieChart = new PieChart();
                }
                return _pieChart;
            }

            set
            {
                _pieChart = value;
                NotifyPropertyChanged("PieChart");
            }
        }
        /// <summary>
        /// Each slice label shows its value and then its share of the whole as a percentage, so 30
        /// out of 120 reads as 30 followed by 25 percent.
        /// </summary>
        public virtual Func<ChartPoint, string> PointLabel { get; set; } = chartPoint => string.Format("{0} ({1:P})", chartPoint.Y, chartPoint.Participation);
        public virtual ComboBoxItemsListViewModel ComboBoxViewModel { get; set; }
        public WidgetModel WidgetModel => new WidgetModel(this.Model.Entity.WidgetWidgetGrid.Widget);

        public bool AreNotesEmpty => !WidgetModel.Notes.Any();


        public PieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl = null) : base(editableListViewModel, model)
        {
            UserControl = userControl;
            Task.Run(() =>
            {
                IsLoading = true;
                PopulateData();
                IsLoading = false;
            });
        }

        public abstract void PopulateData();
    }
}
