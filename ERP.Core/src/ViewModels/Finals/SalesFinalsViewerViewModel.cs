/*
 * Shows the sales calculation for one outbound transaction row next to the production calculations
 * behind it. The constructor follows the row's delivery to its sales order row and loads that
 * row's estimate. It then builds the sales final with a FinalsBuilder and lists every production
 * order row whose pallets went out on this transaction. Picking a production row loads its stored
 * final into a second view, which is set to null again at each new selection.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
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
    public class SalesFinalsViewerViewModel : BaseViewModel
    {
        #region Properties
        private FinalEditViewModel _salesFinalEditViewModel;
        public FinalEditViewModel SalesFinalEditViewModel
        {
            get
            {
                return _salesFinalEditViewModel;
            }
            set
            {
                _salesFinalEditViewModel = value;
                NotifyPropertyChanged(nameof(SalesFinalEditViewModel));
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

        private FinalViewStructure _productionFinalView;
        public FinalViewStructure ProductionFinalView
        {
            get
            {
                return _productionFinalView;
            }
            set
            {
                _productionFinalView = value;
                NotifyPropertyChanged(nameof(ProductionFinalView));
            }
        }

        /// <summary>
        /// Replaced as a whole list; only the setter raises the change notice.
        /// </summary>
        public List<ProductionOrderRowModel> _productionOrderRowModels;

        public List<ProductionOrderRowModel> ProductionOrderRowModels
        {
            get
            {
                return _productionOrderRowModels;
            }
            set
            {
                _productionOrderRowModels = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowModels));
            }
        }

        private ProductionOrderRowModel _selectedModel;
        /// <summary>
        /// The setter clears the production view and then, for a non-null row, loads that row's
        /// final at once.
        /// </summary>
        public ProductionOrderRowModel SelectedModel
        {
            get
            {
                return _selectedModel;
            }
            set
            {
                _selectedModel = value;
                ProductionFinalView = null;
                if (value != null)
                {
                    OnSelectedModelChanged(value);
                }
                NotifyPropertyChanged(nameof(SelectedModel));
            }
        } 
            
        #endregion
         

        #region Constructors
        public SalesFinalsViewerViewModel(int productTransationRowId) : base(true)
        {
            // The inner query reads the delivery's SalesOrderRowId for the transaction row and
            // gives the default value if there is none. The outer First then throws when no sales
            // order row has that id.
            var model = DbContext.SalesOrderRows
                            .Where(x => x.Id ==
                               DbContext
                                    .ProductTransactionRows
                                    .Where(y => y.Id == productTransationRowId)
                                    .Select(x => x.Delivery.SalesOrderRowId)
                                    .FirstOrDefault()
                            )
                            .Include("Order")
                            .AsNoTracking()
                            .First();

            // EstimateId.Value throws if the sales order row has no estimate.
            EstimateEditViewModel = new EstimateViewViewModel(model.EstimateId.Value);
            var salesFinalEditViewModel = new FinalEditViewModel(0);

            // Unlike the production viewer, ProductionFinalModels is not assigned here, so
            // CreateSalesFinal works from whatever production finals the builder gathers itself.
            using (var builder = new FinalsBuilder(null, productTransationRowId))
            {
                builder.CreateSalesFinal();
                salesFinalEditViewModel.Model = builder.FinalModel;
                // First throws if the estimate has no non-deleted detail.
                salesFinalEditViewModel.EstimateStructureId = builder.EstimateModel.Entity.EstimateDetails.Where(x => !x.IsDeleted).First().EstimateStructureDetail.EstimateStructureId;
                salesFinalEditViewModel.PlainEstimateStructureDetailModels = builder.PlainEstimateStructureDetailModels;
                // Detail models are keyed by the row id of the builder's first production final.
                // First throws if the builder gathered none, and a null row id becomes 0.
                salesFinalEditViewModel.FinalDetailModels = salesFinalEditViewModel.Model.GetFinalDetailModels(builder.ProductionFinalModels.First().Entity.ProductionOrderRowId.GetValueOrDefault());
            }

            salesFinalEditViewModel.InitializeViewModel();
            SalesFinalEditViewModel = salesFinalEditViewModel;


            // The subquery collects the distinct production row ids of the transaction's
            // non-deleted pallets, and only non-deleted production rows in that set are listed.
            // For example, pallets from rows 5, 5 and 8 give {5, 8}, so two rows are shown.
            ProductionOrderRowModels =
                DbContext.ProductionOrderRows
                        .Where(x => !x.IsDeleted &&
                                                DbContext.ProductTransactionRowPallets.Where(
                                                    y =>
                                                        y.ProductTransactionRowId == productTransationRowId &&
                                                        !y.IsDeleted)
                                                        .Select(x => x.Pallet.ProductionOrderRowId)
                                                        .Distinct()
                                                        .ToList()
                                                        .Contains(x.Id))
                    .Include("Order")
                    .Include("Product.ProductGroup")
                    .AsNoTracking()
                        .ToList()
                        .Select(x => new ProductionOrderRowModel(x))
                        .ToList();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Loads the calculation of the chosen production order into its own view; deleted finals
        /// are skipped, and an order with no other final leaves the view empty.
        /// </summary>
        public void OnSelectedModelChanged(ProductionOrderRowModel model)
        {
            // FirstOrDefault yields 0 when no final matches, which is what the check below relies
            // on.
            var finalId = DbContext.Finals.Where(x => x.ProductionOrderRowId == model.Entity.Id && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            if (finalId == 0)
            {
                return;
            }
            // The final is loaded by its stored id, not rebuilt, so it shows the saved production
            // calculation.
            var salesFinalEditViewModel = new FinalEditViewModel(finalId);

            ProductionFinalView = new FinalViewStructure { DataContext = salesFinalEditViewModel };
        } 
        #endregion
    }
}
