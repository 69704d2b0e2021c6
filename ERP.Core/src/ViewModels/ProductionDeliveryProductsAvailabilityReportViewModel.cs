/*
 * Exports a spreadsheet of products due for delivery within a chosen number of weeks, with their
 * availability, and then opens the file. The export command calls Export, which sets
 * IsBuildingReport so that CanExport returns false while work runs. On a background task it
 * collects product ids for the Weeks horizon, writes scaled progress into Progress, builds the
 * file from those ids and launches it. CreateReport is empty, so the report comes only through the
 * command.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel für den Report "Auswertung Produktdostart & Verfügbarkeit Kat5"
    /// </summary>
    public class ProductionDeliveryProductsAvailabilityReportViewModel : BaseReportViewModel<ProductModel, Database.Product>
    {
        /// <summary>
        /// The default horizon is 8 weeks, and the same value goes to both the product lookup and
        /// the file builder.
        /// </summary>
        private int _weeks = 8;
        /// <summary>
        /// X Woche
        /// </summary>
        public int Weeks
        {
            get { return this._weeks; }
            set
            {
                this._weeks = value;
                this.NotifyPropertyChanged(nameof(Weeks));
            }
        }

        private decimal _progress;
        /// <summary>
        /// Progress
        /// </summary>
        public decimal Progress
        {
            get { return this._progress; }
            set
            {
                this._progress = value;
                this.NotifyPropertyChanged(nameof(Progress));
            }
        }


        private DelegateCommand _exportCommand;
        /// <summary>
        /// Export DelegateCommand
        /// </summary>
        public DelegateCommand ExportCommand
        {
            get
            {
                if (this._exportCommand == null)
                {
                    // The command is created lazily on first access, so the same instance is
                    // reused and its RaiseCanExecuteChanged reaches any bound controls.
                    this._exportCommand = new DelegateCommand(param => this.Export(), param => this.CanExport());
                }
                return this._exportCommand;
            }
        }


        /// <summary>
        /// Konstruktor
        /// </summary>
        public ProductionDeliveryProductsAvailabilityReportViewModel()
        {
        }


        private bool CanExport()
        {
            return !this.IsBuildingReport;
        }

        private async Task Export()
        {
            try
            {
                this.IsBuildingReport = true;
                // Bound controls re-query the command here and see it as unavailable while the
                // build runs.
                this.ExportCommand.RaiseCanExecuteChanged();

                await Task.Run(() =>
                {
                    this.Progress = 0;

                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        List<int> toDeliveryExportProductIds = new List<int>();

                        // The callback value is multiplied by 100, so 0.25 sets Progress to 25. It
                        // is set from the background thread.
                        toDeliveryExportProductIds = ProductionOrderRowModel.GetToDeliveryProducts(this.Weeks, (param) => this.Progress = param * 100);

                        string path = ProductionOrderRowModel.GetProductionDeliveryProductsAvailabilityXls(toDeliveryExportProductIds, this.Weeks, "");


                        try
                        {
                            // A failure to open the file is ignored and does not abort the export.
                            Process.Start(path);
                        }
                        catch
                        {
                        }
                    }

                });
            }
            catch (Exception)
            {
            }

            // This line runs after success or after a swallowed exception, so the command becomes
            // available again.
            this.IsBuildingReport = false;
            this.ExportCommand.RaiseCanExecuteChanged();
        }

        public override void CreateReport()
        {
        }

    }
}
