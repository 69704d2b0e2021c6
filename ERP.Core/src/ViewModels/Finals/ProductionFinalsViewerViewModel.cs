/*
 * Shows the calculation for one production order row next to the sales calculations it feeds. The
 * constructor loads the row's estimate and its production final. It then lists the outbound
 * transaction rows that shipped any of that row's pallets. Picking one of those rows builds a
 * sales final in memory from the production final and shows it in a separate view. The production
 * final must be loaded before any selection, because each sales final is seeded from its model.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.Views;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Finals.Builder;
using ERP.Core.Windows;
using ERP.Core.UserControls.Finals;
using ERP.Database;
using LiveCharts.Wpf;
using MindFusion.Diagramming;

namespace ERP.Core.ViewModels.Finals
{
    public class ProductionFinalsViewerViewModel : BaseViewModel
    {
        #region Properties
        private FinalEditViewModel _productionFinalEditViewModel;
        public FinalEditViewModel ProductionFinalEditViewModel
        {
            get
            {
                return _productionFinalEditViewModel;
            }
            set
            {
                _productionFinalEditViewModel = value;
                NotifyPropertyChanged(nameof(ProductionFinalEditViewModel));
            }
        }

        private EstimateViewViewModel _estimateEditViewModel;
        public EstimateViewViewModel EstimateEditViewModel
        {
            get
            {
                return _estimateEditViewModel;
            }
            set
            {
                _estimateEditViewModel = value;
                NotifyPropertyChanged(nameof(EstimateEditViewModel));
            }
        }

        private FinalViewStructure _salesFinalView;
        public FinalViewStructure SalesFinalView
        {
            get
            {
                return _salesFinalView;
            }
            set
            {
                _salesFinalView = value;
                NotifyPropertyChanged(nameof(SalesFinalView));
            }
        }

        /// <summary>
        /// Swapped as a whole list: the setter raises the change notice, but adding to or removing
        /// from the list raises nothing.
        /// </summary>
        public List<DynaOutboundProductTransactionRowModel> _outboundProductTransactionRowModels;

        public List<DynaOutboundProductTransactionRowModel> OutboundProductTransactionRowModels
        {
            get
            {
                return _outboundProductTransactionRowModels;
            }
            set
            {
                _outboundProductTransactionRowModels = value;
                NotifyPropertyChanged(nameof(OutboundProductTransactionRowModels));
            }
        }

        private DynaOutboundProductTransactionRowModel _selectedModel;
        /// <summary>
        /// Setting this property does more than store the value: it clears the sales view and, for
        /// a non-null row, builds a fresh sales final at once.
        /// </summary>
        public DynaOutboundProductTransactionRowModel SelectedModel
        {
            get
            {
                return _selectedModel;
            }
            set
            {
                _selectedModel = value;
                // The old sales view is cleared first, so the previous row's calculation does not
                // stay on screen after a null selection or while the new one is built.
                SalesFinalView = null;
                if (value != null)
                {
                    OnSelectedModelChanged(value);
                }
                NotifyPropertyChanged(nameof(SelectedModel));
            }
        }


        #endregion
        #region Constructors
        public ProductionFinalsViewerViewModel(int productionOrderRowId) : base(true)
        {
            // First throws if the id matches no row. AsNoTracking means the loaded row and its
            // Order are not tracked by the context.
            var productionOrderRow = DbContext
                                        .ProductionOrderRows
                                        .Where(x => x.Id == productionOrderRowId)
                                            .Include("Order")
                                        .AsNoTracking()
                                        .First();

            // EstimateId.Value throws when the row has no estimate, so a production row without
            // one cannot be opened here.
            EstimateEditViewModel = new EstimateViewViewModel(productionOrderRow.EstimateId.Value);

            // Only the id of the first non-deleted final is read. First throws if the row has no
            // such final.
            var productionFinalId = DbContext.Finals.Where(x => x.ProductionOrderRowId == productionOrderRowId && !x.IsDeleted).Select(x => x.Id).First();
            ProductionFinalEditViewModel = new FinalEditViewModel(productionFinalId);


            // A row is kept if it is not deleted, its transaction type has the outbound treatment,
            // and at least one of its non-deleted pallets came from this production row. Division
            // transactions are also dropped unless App.IsF1 is set. The first ToList runs the
            // query in the database, and the models are then built in memory.
            OutboundProductTransactionRowModels = DbContext
                                            .ProductTransactionRows
                                            .Where(x =>
                                                !x.IsDeleted
                                                &&
                                                x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
                                                &&
                                                x.ProductTransactionRowPallets.Any(z => !z.IsDeleted && z.Pallet.ProductionOrderRowId == productionOrderRowId)
                                                &&
                                                (App.IsF1
                                                    ? true
                                                    : x.ProductTransaction.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId)
                                            )
                                            .Include("ProductTransaction")
                                            .Include("Product.ProductGroup")
                                            .AsNoTracking()
                                            .ToList()
                                            .Select(x => new DynaOutboundProductTransactionRowModel(x))
                                            .ToList();
            ;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Builds the sales final for the given transaction row entirely in memory; a
        /// FinalEditViewModel with id 0 only receives values from the builder.
        /// </summary>
        public void OnSelectedModelChanged(DynaOutboundProductTransactionRowModel model)
        {
            var salesFinalEditViewModel = new FinalEditViewModel(0);

            using (var builder = new FinalsBuilder(null, model.Entity.Id))
            {
                // This has to be set before CreateSalesFinal, so the sales final is derived from
                // this view's production final and not from one the builder would find on its own.
                builder.ProductionFinalModels = new List<FinalModel> { ProductionFinalEditViewModel.Model };
                builder.CreateSalesFinal();
                salesFinalEditViewModel.Model = builder.FinalModel;
                // The structure id comes from the first non-deleted estimate detail. First throws
                // if the estimate has none.
                salesFinalEditViewModel.EstimateStructureId = builder.EstimateModel.Entity.EstimateDetails.Where(x => !x.IsDeleted).First().EstimateStructureDetail.EstimateStructureId;
                salesFinalEditViewModel.PlainEstimateStructureDetailModels = builder.PlainEstimateStructureDetailModels;
                // The details are keyed by the production final's row id; a null id becomes 0
                // through GetValueOrDefault.
                salesFinalEditViewModel.FinalDetailModels = salesFinalEditViewModel.Model.GetFinalDetailModels(ProductionFinalEditViewModel.Model.Entity.ProductionOrderRowId.GetValueOrDefault());
            }


            // Initialization runs after the builder is disposed, once Model, structure id and
            // detail models are all assigned.
            salesFinalEditViewModel.InitializeViewModel();
            SalesFinalView = new FinalViewStructure { DataContext = salesFinalEditViewModel };

        } 
        #endregion
    }
}
