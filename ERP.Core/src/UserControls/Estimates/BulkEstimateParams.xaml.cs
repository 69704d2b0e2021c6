/*
 * Hosts the bulk estimate parameters view, passing the date, customer, cost, optional series and
 * estimate tuples straight to its view model.
 */
using ERP.Core.ViewModels.Estimates;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Interaction logic for BulkEstimateParams.xaml
    /// </summary>
    public partial class BulkEstimateParams : UserControl
    {
        public BulkEstimateParams(DateTime date, int customerId, int costId, int? seriesId, List<(int?, SalesOrderRow, ProductionOrderRow)> estimates)
        {
            // Set before InitializeComponent so the elements the XAML creates inherit this view
            // model from the start.
            this.DataContext = new BulkEstimateParamsViewModel(date, customerId, costId, seriesId, estimates);

            InitializeComponent();
        }
    }
}
