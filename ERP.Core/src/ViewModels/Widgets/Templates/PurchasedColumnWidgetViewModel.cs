/*
 * Drives a column chart of daily purchase totals over the last NumberOfResults days, oldest on the
 * left. When the model's NumberOfResults changes, the running total is reset, PopulateData starts
 * on a background thread, and the cached labels are cleared so they are rebuilt for the new range.
 * PopulateData adds each day's sum to both the chart values and TotalValues, then builds the
 * series on the UI dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class PurchasedColumnWidgetViewModel : ColumnWidgetViewModel
    {
        private int _numberOfResults;
        private string[] _labels;
        private ComboBoxItemsListViewModel _comboBoxViewModel;
        private double _totalValues;

        public override int NumberOfResults
        {
            get { return Model.NumberOfResults; }

            set
            {
                this._numberOfResults = value;
                this.NotifyPropertyChanged("NumberOfResults");
            }
        }

        /// <summary>
        /// Newest first: index 0 is today and the last index is NumberOfResults minus one days ago;
        /// a range of zero gives an empty array.
        /// </summary>
        public virtual DateTime[] LastDays
        {
            get
            {
                return Enumerable.Range(0, this.NumberOfResults).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();
            }
        }

        public override string[] Labels
        {
            get
            {
                // Built on first read and cached until the setter stores null, which
                // OnModelPropertyChanged does after a range change.
                if (_labels == null)
                {
                    _labels = new string[NumberOfResults];

                    for (int i = 0; i < NumberOfResults; i++)
                    {
                        // Walks LastDays from its end so the labels run oldest to newest, in the
                        // order PopulateData adds values: with NumberOfResults 3 the labels are
                        // two days ago, yesterday, today, each as dd/MM.
                        _labels[i] = LastDays[NumberOfResults - (i + 1)].ToString("dd/MM");
                    }
                }

                return _labels;
            }
            set
            {
                _labels = value;
                NotifyPropertyChanged(nameof(Labels));
            }
        }

        public override ComboBoxItemsListViewModel ComboBoxViewModel
        {
            get
            {
                if (this._comboBoxViewModel == null)
                {
                    this._comboBoxViewModel = new ComboBoxItemsListViewModel("LastDays", "Name");

                    return this._comboBoxViewModel;
                }
                else
                {
                    return this._comboBoxViewModel;
                }
            }
            set
            {
                this._comboBoxViewModel = value;
                this.NotifyPropertyChanged("ComboBoxViewModel");
            }
        }

        public override bool IsLabelListVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Running sum of the daily totals added since the last reset.
        /// </summary>
        public double TotalValues
        {
            get
            {
                return _totalValues;
            }
            set
            {
                _totalValues = value;
                NotifyPropertyChanged(nameof(TotalValues));
            }
        }

        public async System.Threading.Tasks.Task AddToTotal(double value)
        {
            TotalValues += value;
        }
        public PurchasedColumnWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model)
        {
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NumberOfResults))
            {
                // Reset before the reload, because PopulateData only adds to the total; without it
                // the new range's sums would stack on the old ones.
                TotalValues = 0;
                // Runs on a pool thread and is not awaited, so the labels are cleared and the
                // notification raised while data may still be loading.
                System.Threading.Tasks.Task.Run(() =>
                {
                    IsLoading = true;
                    this.PopulateData();
                    IsLoading = false;
                });

                Labels = null;

                NotifyPropertyChanged(nameof(NumberOfResults));
            }
        }

        public override async void PopulateData()
        {
            try
            {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;

                SeriesCollection _seriesCollection = new SeriesCollection();
                ChartValues<double> productTransactionsChartValues = new ChartValues<double>();

                int invoicingValue = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");
                // Reversed so days are processed oldest first, which puts the chart values in the
                // same order as Labels.
                foreach (DateTime day in LastDays.Reverse())
                {
                    // TruncateTime drops the time part of DocumentDate in the query, so a document
                    // from any hour counts toward that day. Only rows of transactions with a
                    // supplier are kept, and they are materialized before being wrapped so Amount
                    // is summed in memory.
                    var productTransactionRows = (from x in dbContext.ProductTransactionRows
                                                                                .Include(nameof(ProductTransactionRow.ProductTransaction))
                                                                                .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.TransactionType)}")
                                                  where System.Data.Entity.Core.Objects.EntityFunctions.TruncateTime(x.ProductTransaction.DocumentDate) == day.Date
                                                   && x.IsDeleted == false
                                                   && x.ProductTransaction.SupplierId != null
                                                   && x.ProductTransaction.TransactionType.InvoicingId == invoicingValue
                                                  select x).ToList().Select(x => new ProductTransactionRowModel(x)).ToList();

                    decimal? dayTotal = productTransactionRows.Sum(x => x.Amount);

                    // A day without rows sums to 0 and still adds a zero column, keeping one
                    // column per day.
                    double dailyTurnover = Decimal.ToDouble(dayTotal.GetValueOrDefault());
                    productTransactionsChartValues.Add(dailyTurnover);
                    await AddToTotal(dailyTurnover);
                }

                // The series is built inside Dispatcher.Invoke because the WPF chart objects
                // belong to the UI thread, while this method may run on a pool thread.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    // LabelPoint uses group separators and no decimals: 1234.6 shows as 1,235, and
                    // 0 shows as an empty label.
                    _seriesCollection.Add(new ColumnSeries
                    {
                        ScalesYAt = 0,
                        Title = App.Resources.GetByKey("Entities.Widget.Properties.Purchased.Label", null, Infralution.Localization.Wpf.CultureManager.UICulture),
                        Values = productTransactionsChartValues,
                        DataLabels = true,
                        LabelPoint = point => string.Format("{0:#,#}", point.Y)
                    });

                });

                SeriesCollection = _seriesCollection;
            }
            }
            catch (Exception)
            {
                // A failed load leaves the chart as it was instead of ending the process.
            }
        }
    }
}
