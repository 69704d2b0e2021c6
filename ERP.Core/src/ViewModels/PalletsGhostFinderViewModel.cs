/*
 * Builds and prints pallet labels for a product, customer and production order row chosen in the
 * window, with no pallet records read or saved. Each selection sets an id that is copied into the
 * shared GhostPalletExportModel when nonzero. Picking a production order row also lines the
 * product and customer search lists up with the ids the model then holds. A periodic validation
 * tick re-checks both commands against that model. Export expands the model into one entry per
 * printed label, renders them through a PDF template found by name, and opens the resulting file.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PalletsGhostFinderViewModel : BaseViewModel
    {
        #region Constructor
        public PalletsGhostFinderViewModel() : base(true)
        {
        }

        #endregion Constructor

        #region Properties

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        private GhostPalletExportModel _model;
        private int? _productId;
        private int? _customerId;
        private int? _productionOrderRowId;
        /// <summary>
        /// Each search list is created on first access and bound to whatever Window holds at that
        /// moment, then reused for the life of this view model.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
        }

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }
        /// <summary>
        /// The single model that the id setters fill, that CanExport validates and that Export
        /// clones for every label.
        /// </summary>
        public GhostPalletExportModel Model
        {
            get
            {
                if (_model == null)
                {
                    _model = new GhostPalletExportModel();
                }
                return _model;
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                // A null or zero id is stored and notified but not copied, so Model keeps the last
                // nonzero product id after a selection is cleared.
                if (!_productId.IsNullOrZero())
                {
                    this.Model.ProductId = _productId;
                }
                NotifyPropertyChanged("ProductId");
            }
        }
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                // Same rule as ProductId: clearing the customer leaves the last nonzero customer
                // id in Model.
                if (!_customerId.IsNullOrZero())
                {
                    this.Model.CustomerId = _customerId;
                }
                NotifyPropertyChanged("CustomerId");
            }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                // Only a nonzero row id updates Model and resyncs the other two lists.
                if (!_productionOrderRowId.IsNullOrZero())
                {
                    this.Model.ProductionOrderRowId = _productionOrderRowId;
                    // Each list is compared with the ids Model holds after the row id is assigned,
                    // and is reselected only when it has no selection or a different one. A null
                    // model id is passed as 0.
                    if(ProductsSearchListViewModel.SelectedModel == null || ProductsSearchListViewModel.SelectedModel.Entity.Id != Model.ProductId) ProductsSearchListViewModel.SetSelectedModel(Model.ProductId.GetValueOrDefault()); 
                    if(CustomersSearchListViewModel.SelectedModel == null || CustomersSearchListViewModel.SelectedModel.Entity.Id != Model.CustomerId) CustomersSearchListViewModel.SetSelectedModel(Model.CustomerId.GetValueOrDefault());
                }
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }


        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    _exportCommand = new DelegateCommand(param => this.Export(), param => this.CanExport());
                }
                return _exportCommand;
            }
        }

        private DelegateCommand _productionOrderRowRelatedProductsCommand;
        public DelegateCommand ProductionOrderRowRelatedProductsCommand
        {
            get
            {
                if (_productionOrderRowRelatedProductsCommand == null)
                {
                    _productionOrderRowRelatedProductsCommand = new DelegateCommand(param => this.OpenProductionOrderRowRelatedProducts(), param => this.CanOpenProductionOrderRowRelatedProducts());
                }
                return _productionOrderRowRelatedProductsCommand;
            }
        }
        public bool CanOpenProductionOrderRowRelatedProducts()
        {
            // The related products picker is enabled only while a nonzero production order row is
            // selected.
            return !ProductionOrderRowId.IsNullOrZero();
        }
        public void OpenProductionOrderRowRelatedProducts()
        {
            // The picker is filtered by the selected row id and reads through this view model's
            // DbContext, not the one Export creates.
            ProductionOrderRowProductsPicker advancedSearch = new ProductionOrderRowProductsPicker(ProductionOrderRowId.GetValueOrDefault(),DbContext);
            var window = new Child(advancedSearch);
            window.contentControl.DataContext = this;
            window.ShowMaxRestoreButton = false;

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog(window, Window, "Entities.ProductionOrderRowProductsPicker.Title.Label", () =>
            {
                // The picker's own DataContext is expected to be its picker view model; a null
                // selection leaves ProductId unchanged.
                var model = (advancedSearch.DataContext as ProductionOrderRowProductsPickerViewModel).SelectedModel;
                if(model != null)
                {
                    // Only the product is taken from the picker. The ProductId setter then copies
                    // it into Model if it is nonzero.
                    ProductId = model.Entity.Id;
                }
            });
        }

        #endregion Properties

        public ObservableCollection<ProductTransactionRowPalletModel> Models { get; set; } = new ObservableCollection<ProductTransactionRowPalletModel>();

        /// <summary>
        /// On each tick both commands re-run their can-execute checks, so the buttons follow
        /// Model.Validate and the current row id.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            ExportCommand.RaiseCanExecuteChanged();
            ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }
        public bool CanExport()
        {
            return Model.Validate();
        }
        public async Task Export()
        {
            // A separate context is opened for this export and disposed when the method ends.
            using(var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The progress dialog cannot be cancelled. The finally block closes it even when
                // the export throws, and in that case Process.Start is never reached.
                var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false);
                loader.SetIndeterminate();

                string filename;
                try
                {
                    List<GhostPalletExportModel> exportModel = new List<GhostPalletExportModel>();
                    // Running remainder split across labels. For example, Quantity 250 with
                    // QuantityPerPallet 100 and LabelsNumber 3 gives pallets of 100, 100 and 50.
                    decimal quantity = Model.Quantity; 

                    for(int i = 0; i < Model.LabelsNumber; i++)
                    {
                        GhostPalletExportModel newModel = Model.Clone();
                        // When less than a full pallet remains, the remainder is not reduced, so
                        // any later labels get the same amount. Convert.ToInt32 rounds to nearest
                        // even, so 12.5 becomes 12.
                        if(quantity < Model.QuantityPerPallet)
                        {
                            newModel.PalletQuantity = Convert.ToInt32(quantity);
                        }
                        else
                        {
                            newModel.PalletQuantity = Model.QuantityPerPallet;
                            quantity -= Model.QuantityPerPallet;
                        }
                        // Label numbers start at 1. The barcode is computed after the number and
                        // quantity are set, so it can depend on them.
                        newModel.CurrentLabelNumber = i + 1;
                        newModel.BarcodeNumber = newModel.GetBarcodeNumber();

                        // The same instance is added LabelsPerPallet times, so every copy of a
                        // pallet's label shares one object.
                        for (int j = 0; j < Model.LabelsPerPallet; j++)
                        {
                            exportModel.Add(newModel);
                        }
                    }

                    var mediaFilenames = new List<string>();

                    var pdfExporter = new PdfExporter<ProductTransactionRowPallet>
                    {
                        DataSource = exportModel
                    };

                    // The template is chosen by the name of its type combo item.
                    var pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "GhostProductTransactionRowPallet");
                    PdfTemplateModel template = new PdfTemplateModel(pdfTemplate);

                    var progress = new Progress<int>();
                    // The base folder comes from the attachment type for pallets; when none
                    // exists, a null path is passed on.
                    var folderPath = dbContext.AttachmentTypes.AsNoTracking().Where(x => x.EntityName == "Pallet").FirstOrDefault();


                    filename = await Domain.Components.Exporter.Exporter.ExportTask(pdfExporter, template, folderPath?.AbsoluteBasePath, null, progress, false, true);
                }
                finally
                {
                    await loader.CloseAsync();
                }
                // Opens the produced file with the shell's default program for its type.
                Process.Start(filename);
            }
        }

        /// <summary>
        /// Overridden with an empty body, so culture changes trigger no handling in this view
        /// model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
