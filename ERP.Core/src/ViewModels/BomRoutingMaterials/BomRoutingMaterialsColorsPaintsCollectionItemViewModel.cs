/*
 * Row view model for one ink or varnish slot. MaterialTypeId decides whether the product search
 * offers inks or varnishes, and whether the machine's ink or paint quantity feeds the grammage.
 * The product, plate and anilox search lists are built on first read and write the chosen item
 * back into the entity. Entering a coverage percentage, a sheet area or a piece area clears the
 * conflicting inputs, works out coverage and grammage again, and then refreshes all four bound
 * values.
 */
using System.Data.Entity;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AniloxTypes;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.BomRoutingMaterials
{
    /// <summary>
    /// One ink or varnish slot of a flexo printing step, where inks and varnishes share one list:
    /// its material type picks the products offered and the machine quantity the grammage comes
    /// from; the slot also carries its plate and the anilox roll that lays it on. Coverage works
    /// as on the ink rows: a percentage, or a sheet or piece area from which it is derived.
    /// </summary>
    public class BomRoutingMaterialsColorsPaintsCollectionItemViewModel : BaseCollectionItemViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        /// <summary>
        /// Search lists are created on first read and kept for the row's lifetime.
        /// </summary>
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private ProductsDynaSearchListViewModel _stereoProductsSearchListViewModel;
        private AniloxTypesSearchListViewModel _aniloxTypesSearchListViewModel;
        /// <summary>
        /// Cached real volume of the anilox roll; null until it is first read or set.
        /// </summary>
        private decimal? _aniloxQuantity;

        public BomRoutingMaterialsColorsPaintsCollectionItemViewModel(BomRoutingMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext,
            BaseInnerEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial> sourceEditableList, BomRoutingEditViewModel bomRoutingEditViewModel, int machinePrintingModeId)
            : base(model, window, dbContext, sourceEditableList)
        {
            BomRoutingEditViewModel = bomRoutingEditViewModel;
            MachinePrintingModeId = machinePrintingModeId;
        }

        public BomRoutingEditViewModel BomRoutingEditViewModel { get; }

        /// <summary>
        /// 0 means the printing mode is not known.
        /// </summary>
        public int MachinePrintingModeId { get; set; }

        /// <summary>
        /// The paint type id is read from the application settings on every use; any other type
        /// counts as ink.
        /// </summary>
        private bool IsPaint => Model.Entity.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint");

        private int ProductTypeId => IsPaint ? ProductGroupProductTypes.Paint : ProductGroupProductTypes.Color;

        /// <summary>
        /// Colour or paint (the BomRoutingMaterialMaterialTypes item); a change offers the other
        /// kind of products and works the grammage out again.
        /// </summary>
        public int MaterialTypeId
        {
            get => Model.Entity.MaterialTypeId;
            set
            {
                // Setting the same type does nothing, so no re-filtering or recalculation happens.
                if (Model.Entity.MaterialTypeId == value)
                    return;
                Model.Entity.MaterialTypeId = value;
                // If the product list has not been built yet, it picks up the new type when it is
                // built.
                if (_productsSearchListViewModel != null)
                {
                    // The type is copied to a local, so the expression captures a plain value
                    // rather than the view model.
                    var productTypeId = ProductTypeId;
                    // Clearing replaces the old type condition; any other default condition of the
                    // list is cleared along with it.
                    _productsSearchListViewModel.DefaultWhereExpressions.Clear();
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeId);
                }
                // The grammage is worked out again with the other machine quantity, ink or paint.
                Model.SetGrammageQuantity(MachineQuantity);
                NotifyPropertyChanged(nameof(MaterialTypeId));
                NotifyPropertyChanged(nameof(Quantity_gm2));
            }
        }

        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _productsSearchListViewModel.CanAddPermission = true;
                    var productTypeId = ProductTypeId;
                    _productsSearchListViewModel.DefaultWhereExpressions.Clear();
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeId);
                    // Clearing the choice sets the product to 0. Choosing the product that is
                    // already set does nothing, so the commands are not refreshed again.
                    _productsSearchListViewModel.OnSelectedModelChanged = product =>
                    {
                        if (product == null)
                        {
                            ProductId = 0;
                            return;
                        }
                        if (product.Id != ProductId)
                            ProductId = product.Id;
                    };
                }
                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// The plates of the machine's printing mode (all plates when the mode is not known).
        /// </summary>
        public ProductsDynaSearchListViewModel StereoProductsSearchListViewModel
        {
            get
            {
                if (_stereoProductsSearchListViewModel == null)
                {
                    // A slot without a plate opens the list with 0.
                    _stereoProductsSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.StereoProductId ?? 0, Window, true);
                    _stereoProductsSearchListViewModel.CanAddPermission = true;
                    var clicheProductTypeId = ProductGroupProductTypes.Cliche;
                    var printingModeId = MachinePrintingModeId;
                    // Example: with printing mode 0, only the plate type is filtered on; with mode
                    // 3, only plates whose StereoDefinitionPrintingMode is 3 are offered.
                    if (printingModeId == 0)
                        _stereoProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == clicheProductTypeId);
                    else
                        _stereoProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == clicheProductTypeId && x.StereoDefinitionPrintingMode == printingModeId);
                    _stereoProductsSearchListViewModel.OnSelectedModelChanged = product =>
                    {
                        // Clearing the choice leaves the slot without a plate.
                        Model.Entity.StereoProductId = product?.Id;
                    };
                }
                return _stereoProductsSearchListViewModel;
            }
        }

        /// <summary>
        /// The anilox rolls mounted on the step's machine; choosing one keeps its real volume.
        /// </summary>
        public AniloxTypesSearchListViewModel AniloxTypesSearchListViewModel
        {
            get
            {
                if (_aniloxTypesSearchListViewModel == null)
                {
                    _aniloxTypesSearchListViewModel = new AniloxTypesSearchListViewModel(Model.Entity.AniloxTypeId ?? 0, Window);
                    // The machine is read once, when the list is built; a later change of the
                    // step's machine does not filter the list again.
                    int machineId = BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId;
                    // Only links to the machine that are not deleted count.
                    _aniloxTypesSearchListViewModel.GuestDefaultWhereExpressions.Add(x => x.AniloxTypeMachines.Any(y => !y.IsDeleted && y.MachineId == machineId));
                    _aniloxTypesSearchListViewModel.OnSelectedModelChanged = aniloxType =>
                    {
                        // Choosing a roll stores its Id and real volume; clearing the choice sets
                        // both to null.
                        AniloxTypeId = aniloxType?.Entity.Id;
                        AniloxQuantity = aniloxType?.Entity.RealValue;
                    };
                }
                return _aniloxTypesSearchListViewModel;
            }
        }

        public int? AniloxTypeId
        {
            get => Model.Entity.AniloxTypeId;
            set
            {
                // Setting the Id directly leaves AniloxQuantity as it was; only the search
                // callback sets both.
                Model.Entity.AniloxTypeId = value;
                NotifyPropertyChanged(nameof(AniloxTypeId));
            }
        }

        /// <summary>
        /// The real volume of the slot's anilox roll.
        /// </summary>
        public decimal? AniloxQuantity
        {
            get
            {
                // Loaded once, without tracking. If the roll is not found, the result stays null,
                // so the query runs again on the next read.
                if (_aniloxQuantity == null && Model.Entity.AniloxTypeId.HasValue)
                    _aniloxQuantity = DbContext.AniloxTypes.Where(x => x.Id == Model.Entity.AniloxTypeId).AsNoTracking().Select(x => (decimal?)x.RealValue).FirstOrDefault();
                return _aniloxQuantity;
            }
            set
            {
                _aniloxQuantity = value;
                NotifyPropertyChanged(nameof(AniloxQuantity));
            }
        }

        public int? ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                // A null product is stored as 0.
                Model.Entity.ProductId = value.GetValueOrDefault();
                // The attachments and notes commands of the materials list depend on the product,
                // so they are asked to check again whether they can run.
                var materialsInnerViewModel = BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel;
                materialsInnerViewModel.OpenAttachmentsCommand.RaiseCanExecuteChanged();
                materialsInnerViewModel.OpenNotesCommand.RaiseCanExecuteChanged();
                materialsInnerViewModel.ReloadCommands();
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// Grams per m²: always worked out from the machine's ink (or varnish) quantity and the
        /// coverage; the value given is not kept.
        /// </summary>
        public decimal Quantity_gm2
        {
            get => Model.GetGrammageQuantity();
            set
            {
                // The value given is ignored; the notification sends the computed value back to
                // the binding.
                Model.SetGrammageQuantity(MachineQuantity);
                NotifyPropertyChanged(nameof(Quantity_gm2));
            }
        }

        public decimal? Coverage_perc
        {
            get => Model.GetCoverage();
            set
            {
                // Coverage is stored as a fraction, so entering 25 matches a stored 0.25. In that
                // case nothing is recomputed, though the notifications still fire.
                if (Model.Entity.Coverage != (value / 100))
                {
                    Model.SetCoverage(value);
                    // A typed percentage no longer agrees with either area, so both areas are
                    // cleared.
                    Model.Entity.SheetCoverageCmq = null;
                    Model.Entity.PieceCoverageCmq = null;
                    Model.SetGrammageQuantity(MachineQuantity);
                }
                NotifyCoverages();
            }
        }

        public decimal? SheetCoverage_cmq
        {
            get => Model.Entity.SheetCoverageCmq;
            set
            {
                if (Model.Entity.SheetCoverageCmq != value)
                {
                    Model.Entity.SheetCoverageCmq = value;
                    // Only one area is kept: setting the sheet area clears the piece area, and the
                    // coverage is then derived from the area through the BOM.
                    Model.Entity.PieceCoverageCmq = null;
                    Model.CalculateCoverage(BomModel);
                    Model.SetGrammageQuantity(MachineQuantity);
                }
                NotifyCoverages();
            }
        }

        public decimal? PieceCoverage_cmq
        {
            get => Model.Entity.PieceCoverageCmq;
            set
            {
                if (Model.Entity.PieceCoverageCmq != value)
                {
                    Model.Entity.PieceCoverageCmq = value;
                    // Setting the piece area clears the sheet area, mirroring the sheet case.
                    Model.Entity.SheetCoverageCmq = null;
                    Model.CalculateCoverage(BomModel);
                    Model.SetGrammageQuantity(MachineQuantity);
                }
                NotifyCoverages();
            }
        }

        private void NotifyCoverages()
        {
            // Any coverage input changes the others and the grammage, so all four values are
            // refreshed.
            NotifyPropertyChanged(nameof(Quantity_gm2));
            NotifyPropertyChanged(nameof(Coverage_perc));
            NotifyPropertyChanged(nameof(SheetCoverage_cmq));
            NotifyPropertyChanged(nameof(PieceCoverage_cmq));
        }

        /// <summary>
        /// The BOM of the step: the father BOM, else the BOM of its alternative cycle; null for a
        /// step shown outside a steps list.
        /// </summary>
        private BomModel BomModel
        {
            get
            {
                // Any other kind of list gives null, and the coverage is then calculated without a
                // BOM.
                var parent = BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel;
                if (parent == null)
                    return null;
                return parent.FatherBomModel ?? parent.FatherBomAlternativeCycleModel.BomModel;
            }
        }

        /// <summary>
        /// The machine's ink quantity for an ink, its varnish quantity for a varnish (0 when not set).
        /// </summary>
        public decimal MachineQuantity
        {
            get
            {
                int machineId = BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId;
                // A new context is opened on every read, so each read queries the database,
                // without tracking.
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var machine = db.Machines.Where(x => x.Id == machineId).AsNoTracking().Select(x => new { x.InkQuantity, x.PaintQuantity }).FirstOrDefault();
                    // A missing machine or an unset quantity gives 0; for example, a varnish slot
                    // on a machine with no PaintQuantity gets 0.
                    return (IsPaint ? machine?.PaintQuantity : machine?.InkQuantity) ?? 0;
                }
            }
        }
    }
}
