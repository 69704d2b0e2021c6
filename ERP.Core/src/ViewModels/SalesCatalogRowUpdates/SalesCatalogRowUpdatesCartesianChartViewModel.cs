using ERP.Core.ViewModels.Base;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.SalesCatalogRowUpdates
{
    /// <summary>
    /// The chart of a customer's catalog price updates for one product: at each update date, oldest
    /// first, the price of the product's first lot (smallest quantity) after the update.
    /// </summary>
    public class SalesCatalogRowUpdatesCartesianChartViewModel : BaseViewModel
    {
        /// <summary>
        /// The updates shown (the screen's list).
        /// </summary>
        public ObservableCollection<SalesCatalogRowUpdateItem> SalesCatalogRowUpdateItems { get; }

        public int? ProductId { get; set; }

        private SeriesCollection _seriesCollection;
        public SeriesCollection SeriesCollection
        {
            get => _seriesCollection;
            set { _seriesCollection = value; NotifyPropertyChanged(); }
        }

        private List<string> _labels;
        public List<string> Labels
        {
            get => _labels;
            set { _labels = value; NotifyPropertyChanged(); }
        }

        public SalesCatalogRowUpdatesCartesianChartViewModel(ObservableCollection<SalesCatalogRowUpdateItem> salesCatalogRowUpdateItems, int? productId) : base(true)
        {
            SalesCatalogRowUpdateItems = salesCatalogRowUpdateItems;
            ProductId = productId;
            PopulateData();
        }

        /// <summary>
        /// Builds the series again for the product set (no product: no points).
        /// </summary>
        public void PopulateData()
        {
            var points = SalesCatalogRowUpdateItems
                .OrderBy(x => x.Date)
                .SelectMany(x => x.SalesCatalogRowUpdateRowItems
                                  .Where(r => ProductId.HasValue && r.SalesCatalogRow?.ProductId == ProductId)
                                  .Select(r => new
                                  {
                                      x.Date,
                                      Price = r.SalesCatalogRowLots?.Where(l => !l.IsDeleted).OrderBy(l => l.Quantity).Select(l => l.Price).FirstOrDefault()
                                  }))
                .Where(x => x.Price.HasValue)
                .ToList();

            var values = new ChartValues<double>();
            foreach (var point in points)
                values.Add(Decimal.ToDouble(point.Price.Value));

            Labels = points.Select(x => x.Date.ToShortDateString()).ToList();
            SeriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = Properties.Resources.Entities_Default_Properties_Price_Label,
                    Values = values,
                    DataLabels = true
                }
            };
        }
    }
}
