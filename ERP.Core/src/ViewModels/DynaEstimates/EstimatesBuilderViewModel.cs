using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Models.Export;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.UserControls.DynaEstimates.QuotesManagement;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities;
using MahApps.Metro.Controls.Dialogs;
using Exporter = ERP.Domain.Components.Exporter.Exporter;

namespace ERP.Core.ViewModels.DynaEstimates
{
    /// <summary>
    /// The screen around the estimates builder: one lot (estimate) per quantity of one BOM, each
    /// shown as a row; saves the lots, exports them and hands them on to a quote.
    /// </summary>
    public class EstimatesBuilderViewModel : BaseViewModel
    {
        private readonly Func<Task> _prototypeCallBack;

        private ObservableCollection<EstimateCollectionItemViewModel> _estimateCollectionItemViewModels;

        private bool _isQuoteManagement;

        private DelegateCommand _saveCommand;

        private DelegateCommand _exportCommand;

        private DelegateCommand _manageQuotesCommand;

        private DelegateCommand _editCostParamsCommand;

        private bool _disposedValue;

        public EstimatesBuilder EstimatesBuilder { get; private set; }

        public BomModel BomModel { get; private set; }

        /// <summary>
        /// A new builder of the BOM, with one lot of the quantity given and one more for each other
        /// quote quantity; the customer given (if any) sets the default destination of every lot.
        /// </summary>
        public EstimatesBuilderViewModel(BomModel bomModel, int? customerId = null, decimal quantity = 0, List<decimal> quoteQuantities = null, Func<Task> prototypeCallBack = null) : base(true)
        {
            BomModel = bomModel;
            _prototypeCallBack = prototypeCallBack;
            EstimatesBuilder = new EstimatesBuilder(bomModel.Entity) { DbContext = DbContext };
            EstimatesBuilder.Date = DateTime.Today;
            if (customerId.HasValue)
            {
                EstimatesBuilder.CustomerId = customerId.Value;
            }
            else if (bomModel.Entity.CustomerId.HasValue)
            {
                EstimatesBuilder.CustomerId = bomModel.Entity.CustomerId.Value;
            }

            AddLot(EstimatesBuilder.AddLot(quantity));
            foreach (var quoteQuantity in (quoteQuantities ?? new List<decimal>()).Where(x => x != quantity).Distinct())
            {
                AddLot(EstimatesBuilder.AddLot(quoteQuantity));
            }

            EstimatesBuilder.CreateEstimatesDetails();
        }

        /// <summary>
        /// The stored estimate (and the other estimates given, of the same BOM) as lots of a builder
        /// of its BOM, read through this screen's context so their changes are saved with it.
        /// </summary>
        public EstimatesBuilderViewModel(int estimateId, List<int> estimateIds = null) : base(true)
        {
            var estimateModel = new EstimateModel(estimateId, DbContext, EstimateModel.DefaultIncludes);
            BomModel = new BomModel(estimateModel.Entity.BomId, DbContext, BomModel.DefaultIncludes);
            EstimatesBuilder = new EstimatesBuilder(BomModel.Entity) { DbContext = DbContext };
            EstimatesBuilder.CustomerId = estimateModel.Entity.CustomerId;
            EstimatesBuilder.DestinationId = estimateModel.Entity.DestinationId;
            EstimatesBuilder.CostId = estimateModel.Entity.CostId;
            EstimatesBuilder.Date = estimateModel.Entity.Date;
            EstimatesBuilder.IsMarketed = estimateModel.Entity.IsMarketed;

            AddLot(EstimatesBuilder.AddLot(estimateModel));
            foreach (var otherEstimateId in (estimateIds ?? new List<int>()).Where(x => x != estimateId).Distinct())
            {
                var otherEstimateModel = new EstimateModel(otherEstimateId, DbContext, EstimateModel.DefaultIncludes);
                if (otherEstimateModel.Entity.BomId == estimateModel.Entity.BomId)
                {
                    AddLot(EstimatesBuilder.AddLot(otherEstimateModel));
                }
            }
        }

        public ObservableCollection<EstimateCollectionItemViewModel> EstimateCollectionItemViewModels => _estimateCollectionItemViewModels ??= new ObservableCollection<EstimateCollectionItemViewModel>();

        /// <summary>
        /// The first lot of the builder (the one the screen was opened for).
        /// </summary>
        public EstimateModel Model => EstimateCollectionItemViewModels.Select(x => x.Model).FirstOrDefault();

        public int CustomerId
        {
            get => EstimatesBuilder.CustomerId;
            set
            {
                EstimatesBuilder.CustomerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
                NotifyPropertyChanged(nameof(DestinationId));
            }
        }

        public int? DestinationId
        {
            get => EstimatesBuilder.DestinationId;
            set
            {
                EstimatesBuilder.DestinationId = value;
                NotifyPropertyChanged(nameof(DestinationId));
            }
        }

        /// <summary>
        /// Set when the builder is opened from a quote row: the lots go back to the quote when the
        /// window closes instead of through the quotes management.
        /// </summary>
        public bool IsQuoteManagement
        {
            get => _isQuoteManagement;
            set
            {
                _isQuoteManagement = value;
                NotifyPropertyChanged(nameof(IsQuoteManagement));
                ManageQuotesCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(param => Save(), param => CanSave());

        public DelegateCommand ExportCommand => _exportCommand ??= new DelegateCommand(async param => await Export(), param => CanExport());

        public DelegateCommand ManageQuotesCommand => _manageQuotesCommand ??= new DelegateCommand(ManageQuotes, param => CanManageQuotes());

        /// <summary>
        /// Opens the parameters editor of a structure row's cost; once they are saved, the details
        /// of every lot are built again with them.
        /// </summary>
        public DelegateCommand EditCostParamsCommand => _editCostParamsCommand ??= new DelegateCommand(
            param => EditCostParams((DynaEstimateStructureDetailModel)param),
            param => (param as DynaEstimateStructureDetailModel)?.CostClass?.CanEditParams == true);

        private void EditCostParams(DynaEstimateStructureDetailModel estimateStructureDetailModel)
        {
            var window = new EditParamsWindow(estimateStructureDetailModel.CostClass.GetEditParamsUserControl(changedModels => EstimatesBuilder.CreateEstimatesDetails()));
            WindowsManager.OpenWindowDialog(window, Window, estimateStructureDetailModel.Entity.Description);
        }


        private EstimateCollectionItemViewModel AddLot(EstimateModel estimateModel)
        {
            var estimateCollectionItemViewModel = new EstimateCollectionItemViewModel(estimateModel, Window, DbContext, EstimatesBuilder);
            EstimateCollectionItemViewModels.Add(estimateCollectionItemViewModel);
            return estimateCollectionItemViewModel;
        }

        private IEnumerable<EstimateModel> EstimateModels => EstimateCollectionItemViewModels.Select(x => x.Model);

        private bool CanSave()
        {
            return EstimateModels.Any() && EstimateModels.All(x => x.Entity.Quantity > 0);
        }

        /// <summary>
        /// Validates and saves every lot; the first lot with errors stops the save and shows them.
        /// </summary>
        private async void Save()
        {
            foreach (var estimateModel in EstimateModels)
            {
                estimateModel.Validate();
                if (estimateModel.HasErrors)
                {
                    await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Quotes.InvalidElementsMessage.Label"),
                        string.Join(Environment.NewLine, estimateModel.Errors.Select(x => x.ErrorMessage)));
                    return;
                }
            }

            foreach (var estimateModel in EstimateModels)
            {
                estimateModel.Entity.IsManuallySaved = true;
                estimateModel.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                estimateModel.Save(DbContext);
            }

            if (_prototypeCallBack != null)
            {
                await _prototypeCallBack();
            }
        }

        /// <summary>
        /// True when some lot is not stored yet (the caller saves it); lots already stored have
        /// their changes saved here and false is returned.
        /// </summary>
        public bool _checkIsNewAndSave()
        {
            if (EstimateModels.Any(x => x.Entity.IsNew))
            {
                return true;
            }

            DbContext.SaveChanges();
            return false;
        }

        private bool CanExport()
        {
            return EstimateModels.Any() && EstimateModels.All(x => x.Entity.Quantity > 0);
        }

        /// <summary>
        /// The lots on the estimate template, as the estimate view exports them.
        /// </summary>
        private async Task Export()
        {
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                var estimatePdfExporter = new PdfExporter<Estimate>
                {
                    DataSource = new EstimateExportModel(EstimatesBuilder.CustomerId, EstimatesBuilder.DestinationId, EstimatesBuilder.CostId, EstimatesBuilder.Date,
                        EstimatesBuilder.PlainEstimateStructureDetailModels, EstimateModels.ToList(), BomModel)
                };
                var template = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == nameof(PdfType.Estimate));
                using (var pdfTemplateModel = new PdfTemplateModel(template))
                {
                    var result = await Exporter.ExportTask(estimatePdfExporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);
                    if (!string.IsNullOrEmpty(result))
                    {
                        ProcessExtensions.Start(result);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                await loader.CloseAsync();
            }
        }

        private bool CanManageQuotes()
        {
            return !IsQuoteManagement && EstimateModels.Any() && EstimateModels.All(x => x.Entity.Quantity > 0);
        }

        /// <summary>
        /// Hands the lots to the quotes management: "Create" makes a new quote of them at once,
        /// any other mode asks for the quote to add them to.
        /// </summary>
        private void ManageQuotes(object param)
        {
            var updateMode = param?.ToString() != "Create";
            var quotesManagementViewModel = new QuotesManagementViewModel(EstimateModels.ToList(), updateMode);
            foreach (var estimateModelItem in quotesManagementViewModel.EstimateModels)
            {
                estimateModelItem.ToManage = true;
            }

            if (!updateMode)
            {
                quotesManagementViewModel.Manage();
                quotesManagementViewModel.Dispose();
                return;
            }

            var quotesManagement = new Child(new QuotesManagement { DataContext = quotesManagementViewModel });
            quotesManagement.SetStaticDimensions(500, 500);
            quotesManagement.ShowMaxRestoreButton = false;
            quotesManagement.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            quotesManagement.WindowState = WindowState.Normal;
            WindowsManager.OpenWindowDialog(quotesManagement, Window, Properties.Resources.Entities_Estimate_Properties_AddToQuote_Label, () => { });
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!_disposedValue)
            {
                if (disposing)
                {
                    foreach (var estimateCollectionItemViewModel in EstimateCollectionItemViewModels)
                    {
                        estimateCollectionItemViewModel.Dispose();
                    }

                    _estimateCollectionItemViewModels = null;
                    EstimatesBuilder?.Dispose();
                }

                _disposedValue = true;
            }
        }
    }
}
