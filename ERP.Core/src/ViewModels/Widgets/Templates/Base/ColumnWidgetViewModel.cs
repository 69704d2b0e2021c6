/*
 * Base view model for column-chart widgets. Derived classes supply Labels, NumberOfResults, a
 * combo box model and PopulateData, and they publish their columns through SeriesCollection.
 * Loading starts in the constructor on a worker thread, with IsLoading true while PopulateData
 * runs. A derived constructor body runs after this constructor, so an override must not rely on
 * work done there.
 */
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using ERP.Database;

namespace ERP.Core.ViewModels.Widgets.Templates.Base
{
    public abstract class ColumnWidgetViewModel : BaseViewViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid>
    {
        private bool _isLoading;
        private SeriesCollection _seriesCollection;

        /// <summary>
        /// Axis values print with thousands separators and no decimals, so 1234.6 shows as "1,235"
        /// under an English culture.
        /// </summary>
        public virtual Func<double, string> LabelFormatter { get; set; } = value => value.ToString("N0");

        public abstract string[] Labels { get; set; }
        public abstract int NumberOfResults { get; set; }
        

        public virtual bool IsLabelListVisible { get; } = true;

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public SeriesCollection SeriesCollection
        {
            get { return _seriesCollection; }
            set
            {
                _seriesCollection = value;
                NotifyPropertyChanged("SeriesCollection");
            }
        }

        public abstract ComboBoxItemsListViewModel ComboBoxViewModel { get; set; }

        /// <summary>
        /// A new WidgetModel is built from the grid row's widget entity on every read.
        /// </summary>
        public WidgetModel WidgetModel => new WidgetModel(this.Model.Entity.WidgetWidgetGrid.Widget);

        public bool AreNotesEmpty => !WidgetModel.Notes.Any();

        public ColumnWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model)
        {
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
