/*
 * Lets the user pick BOMs that use a given product and, on save, updates their routings according
 * to that product's group type. The constructor loads the product, and BomsEditableListViewModel
 * lists only BOMs whose routings use that product as a material. Check and Uncheck add and remove
 * rows in CheckedModels, and SaveAsync then goes through each checked BOM. If the product's group
 * material has the cliche type, ink and paint routing materials are replaced from the product's
 * stereo definition inks. If it has the cutter type, pallet data from the product's tool is copied
 * onto the BOM's highest-sequence routing.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    using ERP.Domain.Utilities;

    #region BaseLayout
    /// <summary>
    /// It contains a main command <see cref="SaveAsyncCommand"/> and its handler <see cref="SaveAsyncCommandAction()"/>.
    /// In this handler the logic to save a data should be added.
    /// </summary>
    public class ConfirmProductStereoDefinitionInksViewModel : BaseViewModel
    {
        #region Property

        private DelegateCommand _saveAsyncCommand;
        private DelegateCommand _cancelAsyncCommand;
        private DelegateCommand _checkCommand;
        private DelegateCommand _uncheckCommand;
        private DelegateCommand _refreshListCommand;


        public DelegateCommand SaveAsyncCommand
        {
            get
            {
                // The command is created on first access and cached, so the same instance is
                // returned afterwards unless the setter replaces it.
                return _saveAsyncCommand ?? (_saveAsyncCommand = new DelegateCommand((param) =>
                {
                    SaveAsyncCommandAction();
                }, (param) =>
                {
                    return CanSave();
                }));
            }
            set { _saveAsyncCommand = value; }
        }

        public DelegateCommand CancelAsyncCommand
        {
            get
            {
                return _cancelAsyncCommand ?? (_cancelAsyncCommand = new DelegateCommand((param) =>
                {
                    CancelAsyncCommandAction();
                }, (param) =>
                {
                    return CanCancel();
                }));
            }
        }

        /// <summary>
        /// It holds the logic to know if an <see cref="BomModel"/> can be added to
        /// <see cref="CheckedModels"/> .
        /// </summary>
        public DelegateCommand CheckCommand
        {
            get
            {
                return _checkCommand ?? (_checkCommand = new DelegateCommand((param) =>
                {
                    Check(param as BomModel);
                }, (param) =>
                {
                    return CanCheck(param as BomModel);
                }));
            }
        }

        /// <summary>
        /// It holds the logic to know if an <see cref="BomModel"/> can be removed of
        /// <see cref="CheckedModels"/> .
        /// </summary>
        public DelegateCommand UncheckCommand
        {
            get
            {
                return _uncheckCommand ?? (_uncheckCommand = new DelegateCommand((param) =>
                {
                    Uncheck(param as BomModel);
                }, (param) =>
                {
                    return CanUncheck(param as BomModel);
                }));
            }
        }

        public DelegateCommand RefreshListCommand
        {
            get
            {
                return _refreshListCommand ?? (_refreshListCommand = new DelegateCommand((param) =>
                {
                    RefreshList();
                }));
            }
        }

        public bool CanClickButtons
        {
            // CheckedModels raises no change for this property, so Check and Uncheck notify it by
            // hand after each change to keep bound buttons in step.
            get => CheckedModels.Count != 0;
        }

        private ObservableCollection<BomModel> _checkedModels;
        public ObservableCollection<BomModel> CheckedModels
        {
            get
            {
                // Created on first read, so callers never see null unless the setter is given
                // null.
                if (_checkedModels == null)
                {
                    _checkedModels = new ObservableCollection<BomModel>();
                }

                return _checkedModels;
            }
            set
            {
                _checkedModels = value;

                NotifyPropertyChanged("CheckedModels");
            }
        }

        private BomsEditableListViewModel _bomsEditableListViewModel;
        public BomsEditableListViewModel BomsEditableListViewModel
        {
            get
            {
                if (_bomsEditableListViewModel == null)
                {
                    // Built only when the field is null, so RefreshList forces a rebuild by
                    // clearing it.
                    _bomsEditableListViewModel = new BomsEditableListViewModel(false);
                    // Keeps a BOM when any of its components matches. If the component is not
                    // deleted and has a BomRoutingId, its own routing must hold a non-deleted
                    // material for this product. Otherwise the routing of its alternative cycle is
                    // checked.
                    _bomsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.BomComponents.Any(y => !y.IsDeleted && y.BomRoutingId != null ? y.BomRouting.BomRoutingMaterials.Any(z => !z.IsDeleted && z.ProductId == ProductModel.Entity.Id) : y.BomAlternativeCycle.BomRouting.BomRoutingMaterials.Any(z => !z.IsDeleted && z.ProductId == ProductModel.Entity.Id)));
                    // The list is filled straight after the filter is added, so the filter applies
                    // to the first page.
                    _bomsEditableListViewModel.BuildList(_bomsEditableListViewModel.ModelBuilder);
                }
                return _bomsEditableListViewModel;
            }
            set { _bomsEditableListViewModel = value; NotifyPropertyChanged("BomsEditableListViewModel"); }
        }

        private ProductModel ProductModel { get; set; }


        public ConfirmProductStereoDefinitionInksViewModel(int productId) : base()
        {
            // Loads the product once; SaveAsync later reads its Id and ProductGroupId from this
            // wrapped entity.
            ProductModel = new ProductModel(DbContext.Products.Where(x => x.Id == productId).FirstOrDefault());
        }

        #endregion

        #region CRUD Actions
        /// <summary>
        /// This method sends the data for storing in the Database.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SaveAsync()
        {
            // Divisor applied to every stereo ink coverage value and to the ink and paint
            // quantities derived from it.
            int log = 100;
            // The cliche and cutter type ids come from application settings and are compared with
            // the product group's material type below.
            int clicheId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
            int cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
            bool isCutter = false;
            bool isCliche = false;
            BomModel checkedModel = CheckedModels.FirstOrDefault();

            // With no product group both flags stay false, so the loop below only writes the sync
            // log for each checked BOM.
            if (this.ProductModel.Entity.ProductGroupId != 0)
            {
                ProductGroup productGroup;
                // A separate short-lived context is used for this lookup; Material is included
                // eagerly so it can still be read after the context is disposed.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    productGroup = dbContext.ProductGroups.Where(x => x.Id == this.ProductModel.Entity.ProductGroupId).Include("Material").FirstOrDefault();
                }
                if (productGroup.Material.ProductTypeId == clicheId)
                {
                    isCliche = true;
                }
                if (productGroup.Material.ProductTypeId == cutterId)
                {
                    isCutter = true;
                }
            }

            foreach (BomModel CheckedModel in CheckedModels)
            {
                Bom bom = CheckedModel.Entity;
                // The product's first non-deleted tool; only the cutter branch reads it.
                Tool tool = this.DbContext.Tools.Where(x => !x.IsDeleted && this.ProductModel.Entity.Id == x.ProductId).FirstOrDefault();
                ObservableCollection<BomRouting> oBomRoutings;
                ObservableCollection<StereoDefinitionInk> oStereoDefinitionInk;
                int paintTypeId;
                int inkTypeId;
                Machine machine = new Machine();
                ObservableCollection<BomRoutingMaterial> bomRoutingMaterials = new ObservableCollection<BomRoutingMaterial>();
                // Set when a matching material is removed from the current routing, and reset
                // after the replacement inks are added, so inserts happen only for routings that
                // had a match.
                bool deleted = false;

                IEnumerable<int> BomIds = CheckedModels.Select(y => y.Entity.Id);
                // Loads the routings of every checked BOM, with each material's product, group and
                // material included for the type checks. A routing's BOM is taken from its first
                // component, using BomId when set and otherwise the alternative cycle's BomId.
                oBomRoutings = new ObservableCollection<BomRouting>(this.DbContext.BomRoutings.Include("BomRoutingMaterials.Product.ProductGroup.Material").Where(x => BomIds.Contains(x.BomComponents.FirstOrDefault().BomId.HasValue ? x.BomComponents.FirstOrDefault().BomId.Value : x.BomComponents.FirstOrDefault().BomAlternativeCycle.BomId) && !x.IsDeleted));

                if (isCliche)
                {
                    StereoDefinition stereoDefinition = this.DbContext.StereoDefinitions.Where(x => !x.IsDeleted && this.ProductModel.Entity.Id == x.ProductId).FirstOrDefault();
                    // The inks of the product's non-deleted stereo definition become the new
                    // materials for each matched routing.
                    oStereoDefinitionInk = new ObservableCollection<StereoDefinitionInk>(this.DbContext.StereoDefinitionInks.Where(x => x.StereoDefinitionId == stereoDefinition.Id && !x.IsDeleted));

                    int bomRoutingId = 0;

                    // The two type ids that mark a routing material as replaceable are both read
                    // from settings.
                    paintTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Color");
                    inkTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Paint");

                    foreach (BomRouting bomRouting in oBomRoutings)
                    {
                        if (bomRouting != null)
                        {

                            // Iterates a copy because Remove below changes the routing's material
                            // collection while it is being enumerated.
                            foreach (BomRoutingMaterial bomRoutingMaterial in bomRouting.BomRoutingMaterials.ToList())
                            {
                                if (bomRoutingMaterial.BomRoutingId == bomRouting.Id)
                                {
                                    if ((bomRoutingMaterial != null) && (bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == paintTypeId) || (bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == inkTypeId))
                                    {
                                        deleted = true;
                                        bomRoutingId = bomRouting.Id;
                                        // The material is flagged and also removed from the
                                        // context, so the next SaveChangesAsync deletes its row.
                                        bomRoutingMaterial.IsDeleted = true;

                                        BomRouting bomRoutingById = this.DbContext.BomRoutings.Where(x => x.Id == bomRoutingId && !x.IsDeleted).FirstOrDefault();
                                        // The routing's machine supplies the ink and paint
                                        // quantities used for the new materials.
                                        machine = this.DbContext.Machines.Where(x => x.Id == bomRoutingById.MachineId && !x.IsDeleted).FirstOrDefault();

                                        this.DbContext.BomRoutingMaterials.Remove(bomRoutingMaterial);
                                    }
                                }
                            }

                            if (deleted)
                            {
                                // Adds one processing material per stereo ink to the routing where
                                // materials were removed, copying its product, material type and
                                // sequence.
                                foreach (StereoDefinitionInk stereoDefinitionInk in oStereoDefinitionInk)
                                {
                                    BomRoutingMaterial bomRoutingMaterial = new BomRoutingMaterial();
                                    bomRoutingMaterial.BomRoutingId = bomRoutingId;
                                    bomRoutingMaterial.ProductId = stereoDefinitionInk.ProductId;
                                    bomRoutingMaterial.TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                                    bomRoutingMaterial.MaterialTypeId = stereoDefinitionInk.MaterialTypeId;

                                    // Coverage is divided by the same divisor before it is stored
                                    // on the material.
                                    bomRoutingMaterial.Coverage = (stereoDefinitionInk.Coverage/log);
                                    bomRoutingMaterial.Sequence = stereoDefinitionInk.Sequence;
                                    Product product = this.DbContext.Products.Include("ProductGroup.Material").Where(x => x.Id == stereoDefinitionInk.ProductId && !x.IsDeleted).FirstOrDefault();

                                    // The ink product's own type picks which machine quantity is
                                    // scaled. For example, a machine quantity of 40 with coverage
                                    // 25 gives 40 × 25 / 100 = 10. A null machine quantity yields
                                    // 0 through GetValueOrDefault, and a product of neither type
                                    // leaves Quantity unset.
                                    if (product.ProductGroup.Material.ProductTypeId == paintTypeId)
                                    {
                                        bomRoutingMaterial.Quantity = ((machine.InkQuantity * stereoDefinitionInk.Coverage)/log).GetValueOrDefault();
                                    }
                                    else if(product.ProductGroup.Material.ProductTypeId == inkTypeId)
                                    {
                                        bomRoutingMaterial.Quantity = ((machine.PaintQuantity * stereoDefinitionInk.Coverage)/log).GetValueOrDefault();
                                    }

                                    this.DbContext.BomRoutingMaterials.Add(bomRoutingMaterial);
                                }
                                deleted = false;
                            }
                            
                        }
                    }

                    // Saves the removals and inserts for this checked BOM before the cutter branch
                    // and the sync log run.
                    await this.DbContext.SaveChangesAsync();
                }

                if (isCutter)
                {
                    // Unlike the cliche branch, this takes only the routings of the current
                    // checked BOM, matched through the same first-component rule.
                    ObservableCollection<BomRouting> bomRoutings = new ObservableCollection<BomRouting>(this.DbContext.BomRoutings.Where(x => CheckedModel.Entity.Id == (x.BomComponents.FirstOrDefault().BomId.HasValue ? x.BomComponents.FirstOrDefault().BomId.Value : x.BomComponents.FirstOrDefault().BomAlternativeCycle.BomId) && !x.IsDeleted));
                    // The routing with the highest Sequence receives the tool's pallet data.
                    BomRouting bomRouting = bomRoutings.OrderByDescending(x => x.Sequence).FirstOrDefault();
                    // Each pallet field is copied only when the tool has a value, so null tool
                    // fields leave the routing's existing values unchanged.
                    if (tool.PalletTypeId != null)
                    {
                        bomRouting.PalletTypeId = tool.PalletTypeId;
                    }
                    if (tool.PalletOverallWidth != null)
                    {
                        bomRouting.PalletOverallWidth = tool.PalletOverallWidth;
                    }
                    if (tool.PalletOverallHeight != null)
                    {
                        bomRouting.PalletOverallHeight = tool.PalletOverallHeight;
                    }
                    if (tool.PalletOverallLength != null)
                    {
                        bomRouting.PalletOverallLength = tool.PalletOverallLength;
                    }
                    if (tool.QuantityPerPallet != null)
                    {
                        bomRouting.QuantityPerPallet = tool.QuantityPerPallet;
                    }
                    if (tool.QuantityPerBundle != null)
                    {
                        bomRouting.QuantityPerBundle = tool.QuantityPerBundle;
                    }
                    if (tool.BundlesPerLayer != null)
                    {
                        bomRouting.BundlesPerLayer = tool.BundlesPerLayer;
                    }
                    if (tool.LayersPerPallet != null)
                    {
                        bomRouting.LayersPerPallet = tool.LayersPerPallet;
                    }
                    await this.DbContext.SaveChangesAsync();
                }

                // A sync log entry is written for every checked BOM, whichever branch ran.
                SyncDataLog.Write(this.DbContext, DrDataTransferClass.Bom, CheckedModel.Entity.Id);
            }

            // The window closes once all checked BOMs are processed; the method has no path that
            // returns false.
            Window.Close();
            return true;
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
        #endregion

        #region Command Actions
        /// <summary>
        /// It holds the logic to know if a data can be saved.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// It holds the save command logic. It is mainly used when the
        /// save button of the window is pressed.
        /// </summary>
        public async void SaveAsyncCommandAction()
        {
            // Async void wrapper so the command can start the save; the bool result of SaveAsync
            // is not used.
            await SaveAsync();
        }

        /// <summary>
        /// It holds the logic to cancel the window.
        /// </summary>
        public void CancelCommandAction()
        {
            Cancel();
        }

        public async void CancelAsyncCommandAction()
        {
            await CancelAsync();
        }

        /// <summary>
        /// It holds the logic to know whether the window can be closed.
        /// </summary>
        /// <returns></returns>
        public bool CanCancel()
        {
            return true;
        }

        public virtual void Cancel()
        {

        }

        public async Task CancelAsync()
        {
            // CloseDialog runs on the UI thread through the dispatcher, and Invoke blocks until it
            // finishes. The method awaits nothing, so its task is already complete when it
            // returns.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        private bool CanUncheck(BomModel BomModel)
        {
            return true;
        }

        private void Uncheck(BomModel BomModel)
        {
            // Removing a model that is not in the collection changes nothing, but CanClickButtons
            // is still notified.
            CheckedModels.Remove(BomModel);
            NotifyPropertyChanged("CanClickButtons");
        }

        private bool CanCheck(BomModel BomModel)
        {
            return true;
        }

        private void Check(BomModel BomModel)
        {
            // Does not check for duplicates, so the same model can be added more than once and
            // then saved more than once.
            CheckedModels.Add(BomModel);
            NotifyPropertyChanged("CanClickButtons");
        }

        public void RefreshList()
        {
            // Going through the setter raises the property change. The bound view then reads the
            // getter again, which builds a fresh filtered list.
            BomsEditableListViewModel = null;
        }

        #endregion
    }
    #endregion
}
