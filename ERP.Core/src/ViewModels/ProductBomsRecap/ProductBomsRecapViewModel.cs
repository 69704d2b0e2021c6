/*
 * Shows a product's bills of materials as a list of item view models, each wrapping one BomModel
 * with the sales order rows of its product and a lookup of BOM statuses. ProductBomsRecapViewModel
 * builds the items from the given models and gives all of them its own window and database
 * context. Setting an item's status writes it at once through a separate short-lived context.
 * Opening a BOM goes through the BOM edit window with a callback that acts on the item afterwards.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels.ProductBomsRecap
{
    internal class BomRecapCollectionItemViewModel :
        BaseCollectionItemViewModel<BomModel, Bom>
    {
        /// <summary>
        /// Built on the first read of BomStatusComboItems and then kept for the item's lifetime.
        /// </summary>
        private Dictionary<int, string> _bomStatusComboItems;
        private IList<SalesOrderRowModel> _modelsList;

        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    using (BomStatusModel bomStatusModel = new BomStatusModel())
                    {
                        // Only statuses not marked deleted are included, each labelled "Code -
                        // Description", so code A1 with description Draft shows as "A1 - Draft";
                        // ToDictionary throws if two rows share an Id.
                        _bomStatusComboItems = bomStatusModel
                            .GetEntities(bS => !bS.IsDeleted)
                            .Select(x => new { x.Id, Text = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Id, y => y.Text);
                    }
                }

                return _bomStatusComboItems;
            }
        }

        public IList<SalesOrderRowModel> ModelsList => _modelsList;
        
        /// <summary>
        /// True only when the constructor found at least one sales order row for this BOM's
        /// product.
        /// </summary>
        public bool AllowExpand => _modelsList.Any();
        
        public int? BomStatusId
        {
            get => Model.BomDetail.BomStatusId;
            set
            {
                // Null or zero writes nothing to the database, but the change notification below
                // still fires so bound controls read the value again.
                if (!value.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if the BOM has no detail row; this update uses its own
                        // context rather than the shared one and is saved before the context is
                        // disposed.
                        BomDetail bomDetail = dbContext.BomDetails.Where(x => x.BomId == this.Model.Entity.Id).First();

                        // With no current session the status change is recorded under user id 0.
                        bomDetail.ChangeStatus(value.Value, SessionHandler.CurrentSession?.UserId ?? 0);

                        dbContext.SaveChanges();
                    }
                }
                
                NotifyPropertyChanged("BomStatusId");
            }
        }

        public BomRecapCollectionItemViewModel(
            BomModel model, DynaWindow window, ErpDatabaseContainer dbContext
        ) : base(model, window, dbContext)
        {
            // Loaded once per item, so later changes to the product's sales orders do not show in
            // ModelsList or AllowExpand.
            _modelsList = SalesOrderRowModel.GetSalesOrderRowModels(Model.Entity.ProductId).ToList();
        }
    }

    internal class ProductBomsRecapViewModel : BaseViewModel
    {
        private DelegateCommand _openBomCommand;
        private IList<BomRecapCollectionItemViewModel> _viewModelsList;

        public DelegateCommand OpenBomCommand
        {
            get
            {
                // Created lazily and only while CanDispose is false; otherwise the getter returns
                // whatever command was stored before, possibly null.
                if (_openBomCommand == null && !CanDispose)
                {
                    _openBomCommand = new DelegateCommand(
                        param => OpenBom(param as BomRecapCollectionItemViewModel),
                        param => CanOpenBom()
                    );
                }

                return _openBomCommand;
            }
            set
            {
                _openBomCommand = value;
                NotifyPropertyChanged("OpenBomCommand");
            }
        }

        public IList<BomRecapCollectionItemViewModel> ViewModelsList => _viewModelsList;
        
        public ProductBomsRecapViewModel(IEnumerable<BomModel> items) : base(true)
        {
            // Every item shares this view model's Window and DbContext.
            _viewModelsList = items
                .Select(x => new BomRecapCollectionItemViewModel(x, Window, DbContext))
                .ToList();
        }

        private bool CanOpenBom()
        {
            return true;
        }

        private void OpenBom(BomRecapCollectionItemViewModel viewModel)
        {
            // The BOM id and a delegate are handed to the edit window helper; the delegate
            // disposes the shared context and ends by raising Entity on the item.
            BomsViewListViewModel.OpenEditWindow(
                viewModel.Model.Entity.Id,
                () =>
                {
                    DbContext.Dispose();
                    DbContext = null;

                    _viewModelsList[_viewModelsList.IndexOf(viewModel)].Model.Entity = 
                        DbContext.Boms.Find(viewModel.Model.Entity.Id);
                    
                    viewModel.NotifyPropertyChanged("Entity");
                }
            );
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
