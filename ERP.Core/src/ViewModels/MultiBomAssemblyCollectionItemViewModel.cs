/*
 * Backs one assembly row of a multi-BOM editor. It exposes the assembly's machine, lookup lists
 * for subcontractor work, wrapping and strapping, and lazily built child view models for pallet
 * type search, assembly rows and routing materials. Setting MachineId writes the machine to both
 * the assembly entity and its routing entity, then rebuilds the subcontractor-work list. The
 * import command copies pallet settings from the parent multi-BOM's customer into the routing
 * model, but only after a separate query confirms that the customer has at least one pallet
 * setting. OpenMaterials opens a dialog over the materials view model, which is built around this
 * assembly's routing entity.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BomRoutingMaterials;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomRoutingMaterials;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class MultiBomAssemblyCollectionItemViewModel : BaseCollectionItemViewModel<MultiBomAssemblyModel, MultiBomAssembly>
    {
        /// <summary>
        /// Each backing field is filled on the first read of its property and kept for the life of
        /// this item; only the subcontractor-work list is rebuilt later, when MachineId is set.
        /// </summary>
        private MultiBomAssemblyRowsInnerEditableListViewModel _multiBomAssemblyRowsInnerEditableListViewModel;
        private Dictionary<int, string> _subcontractorWorkComboItems;
        private Dictionary<int, string> _wrappingTypesComboItems;
        private Dictionary<int, string> _strappingTypesComboItems;
        private PalletTypesDynaSearchListViewModel _palletTypesSearchListViewModel;
        private Interfaces.DelegateCommand _importDestinationOrCustomerPalletTypeCommand;
        private Interfaces.DelegateCommand _openMaterialsCommand;
        private BomRoutingMaterialsInnerViewModel _bomRoutingMaterialsInnerViewModel;

        public MultiBomAssemblyRowsInnerEditableListViewModel MultiBomAssemblyRowsInnerEditableListViewModel
        {
            get
            {
                if (_multiBomAssemblyRowsInnerEditableListViewModel == null)
                {
                    // Needs MultiBomModel, so it relies on the constructor having stored the
                    // parent model; the rows view model shares this item's DbContext and the
                    // entity's own MultiBomAssemblyRows collection.
                    _multiBomAssemblyRowsInnerEditableListViewModel = new MultiBomAssemblyRowsInnerEditableListViewModel(MultiBomModel, Model, Model.Entity.MultiBomAssemblyRows, DbContext);
                }

                return _multiBomAssemblyRowsInnerEditableListViewModel;
            }
        }

        public MultiBomModel MultiBomModel { get; set; }

        public int MachineId
        {
            get
            {
                return Model.Entity.MachineId;
            }

            set
            {
                Model.Entity.MachineId = value;
                // The routing entity gets the same machine so the assembly and its routing never
                // disagree about which machine is used.
                Model.BomRoutingModel.Entity.MachineId = value;

                // Cleared before the rebuild so an id that belonged to the old machine cannot
                // survive; if the new machine has no subcontractor work, it stays null.
                Model.Entity.SubcontractorWorkId = null;

                _buildSubcontractorWorkComboItems();
                if (SubcontractorWorkComboItems.Any())
                {
                    // Defaults to the first entry of the freshly rebuilt dictionary.
                    Model.Entity.SubcontractorWorkId = SubcontractorWorkComboItems.First().Key;
                }

                NotifyPropertyChanged("MachineId");
                // Raised as well because the combo's item source is replaced by the rebuild above.
                NotifyPropertyChanged("SubcontractorWorkComboItems");
            }
        }

        public Dictionary<int, string> SubcontractorWorkComboItems
        {
            get
            {
                if (_subcontractorWorkComboItems == null)
                {
                    _buildSubcontractorWorkComboItems();
                }

                return _subcontractorWorkComboItems;
            }
        }

        /// <summary>
        /// Reads the non-deleted machine-to-subcontractor-work links for the current MachineId,
        /// loading SubcontractorWork with them, and maps each to id and description; ToDictionary
        /// throws if the same work appears twice for the machine.
        /// </summary>
        private void _buildSubcontractorWorkComboItems()
        {
            using (SubcontractorWorkMachineModel subcontractorWorkMachineModel = new SubcontractorWorkMachineModel())
            {
                var subcontractorWorkMachines = subcontractorWorkMachineModel.GetEntities(x => !x.IsDeleted && x.MachineId == Model.Entity.MachineId, new List<string>() { "SubcontractorWork" });
                _subcontractorWorkComboItems = subcontractorWorkMachines.Select(x => new
                {
                    x.SubcontractorWork.Id,
                    Description = x.SubcontractorWork.Description
                })
                    .ToDictionary(x => x.Id, x => x.Description);
            }
        }

        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                {
                    using (WrappingTypeModel wrappingTypeModel = new WrappingTypeModel())
                    {
                        // Each label joins code and description, so code W1 with description Film
                        // shows as "W1 - Film"; types added after the first read do not appear for
                        // this item.
                        _wrappingTypesComboItems = wrappingTypeModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _wrappingTypesComboItems;
            }
        }

        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (_strappingTypesComboItems == null)
                {
                    using (StrappingTypeModel strappingTypeModel = new StrappingTypeModel())
                    {
                        _strappingTypesComboItems = strappingTypeModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _strappingTypesComboItems;
            }
        }

        public PalletTypesDynaSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                if (_palletTypesSearchListViewModel == null)
                {
                    // Preselects the routing's pallet type; when Model is null the whole chain
                    // yields null and 0 is passed.
                    _palletTypesSearchListViewModel = new PalletTypesDynaSearchListViewModel(Model?.BomRoutingModel.Entity.PalletTypeId ?? default(int), Window);
                }

                return _palletTypesSearchListViewModel;
            }
        }

        public Interfaces.DelegateCommand ImportDestinationOrCustomerPalletTypeCommand
        {
            get
            {
                if (_importDestinationOrCustomerPalletTypeCommand == null)
                {
                    // No can-execute delegate is given; the import method does its own check and
                    // warns instead.
                    _importDestinationOrCustomerPalletTypeCommand = new Interfaces.DelegateCommand((param) =>
                    {
                        this.ImportDestinationOrCustomerPalletType();
                    });
                }
                return _importDestinationOrCustomerPalletTypeCommand;
            }
        }
        public Interfaces.DelegateCommand OpenMaterialsCommand
        {
            get
            {
                if (_openMaterialsCommand == null)
                {
                    _openMaterialsCommand = new Interfaces.DelegateCommand((param) =>
                    {
                        // The parameter is cast with as, so a non-string parameter arrives as
                        // null.
                        this.OpenMaterials(param as string);
                    },
                    (param) =>
                    {
                        return true;
                    }
                    );
                }

                return _openMaterialsCommand;
            }
        }

        public BomRoutingMaterialsInnerViewModel BomRoutingMaterialsInnerViewModel
        {
            get
            {
                if (_bomRoutingMaterialsInnerViewModel == null)
                {
                    // The edit view model is built around a new BomComponent pointing at this
                    // assembly's routing entity, so the materials editor works on that same
                    // entity; the callbacks passed in are empty.
                    _bomRoutingMaterialsInnerViewModel = new BomRoutingMaterialsInnerViewModel(new BomRoutingEditViewModel(null, new BomComponentModel(new BomComponent() { BomRouting = Model.BomRoutingModel.Entity }), Window, DbContext, () => { }, null, null), DbContext, () => { });
                }

                return _bomRoutingMaterialsInnerViewModel;
            }
        }

        public MultiBomAssemblyCollectionItemViewModel(MultiBomAssemblyModel model, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window, ErpDatabaseContainer dbContext, MultiBomModel fatherModel) : base(model, window, dbContext)
        {
            // Must be set before the rows view model or the import reads MultiBomModel.
            MultiBomModel = fatherModel;
        }

        public void ImportDestinationOrCustomerPalletType()
        {
            // If the check fails, an error notification is sent and nothing on the routing model
            // changes.
            if (!_canImportDestinationOrCustomerPalletType())
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.Entities_SalesCatalogRows_NotInDynaPack_Label, Notification.Wpf.NotificationType.Error);
                return;
            }

            // A short-lived context of its own, separate from this item's DbContext, used only for
            // reading.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Customer customer = dbContext.Customers.Where(x => !x.IsDeleted && x.Id == MultiBomModel.Entity.CustomerId).FirstOrDefault();

                //PalletType
                int? customerPalletTypeId = customer?.PalletTypeId;
                if (!customerPalletTypeId.IsNullOrZero())
                {
                    // Pallet type and its height are copied only when the customer has a non-zero
                    // pallet type; the search list selection is moved to match.
                    Model.BomRoutingModel.PalletTypeId = customerPalletTypeId;
                    PalletTypesSearchListViewModel.SetSelectedModel(Model.BomRoutingModel?.PalletTypeId ?? default(int));

                    int? palletOverallHeight = dbContext.PalletTypes.Where(x => !x.IsDeleted && x.Id == customerPalletTypeId).FirstOrDefault()?.MaxHeight;
                    // Set to null when the pallet type row is missing or deleted.
                    Model.BomRoutingModel.Entity.PalletOverallHeight = palletOverallHeight;
                }

                //PalletMaxHeight
                int? customerPalletMaxHeight = customer?.PalletMaxHeight;
                if (!customerPalletMaxHeight.IsNullOrZero())
                {
                    // The customer's own limit overrides the pallet type's height: pallet
                    // MaxHeight 1800 and customer 1500 leave 1500.
                    Model.BomRoutingModel.Entity.PalletOverallHeight = customerPalletMaxHeight;
                }

                //PalletWrap
                bool? customerIsPalletWrapped = customer?.IsPalletWrapped;
                int? customerWrappingTypeId = customer?.WrappingTypeId;
                // Unlike pallet type and height, wrapping and strapping are always overwritten: a
                // customer with no wrapping type clears WrappingTypeId, and a null flag becomes
                // false.
                Model.BomRoutingModel.Entity.WrappingTypeId = customerWrappingTypeId;
                Model.BomRoutingModel.IsPalletWrapped = customerIsPalletWrapped == true ? true : false;

                //PalletStrap
                bool? customerIsPalletStrapped = customer?.IsPalletStrapped;
                int? customerStrappingTypeId = customer?.StrappingTypeId;
                Model.BomRoutingModel.Entity.StrappingTypeId = customerStrappingTypeId;
                Model.BomRoutingModel.IsPalletStrapped = customerIsPalletStrapped == true ? true : false;
            }
        }

        /// <summary>
        /// Returns true as soon as any one of six customer pallet settings is present; false when
        /// CustomerId is null or zero, when the customer is missing or deleted, or when none is
        /// set.
        /// </summary>
        private bool _canImportDestinationOrCustomerPalletType()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!MathExtensions.IsNullOrZero(MultiBomModel.Entity.CustomerId))
                {
                    Customer customer = dbContext.Customers.Where(x => !x.IsDeleted && x.Id == MultiBomModel.Entity.CustomerId).FirstOrDefault();
                    if (customer == null)
                    {
                        return false;
                    }

                    if (!customer.PalletTypeId.IsNullOrZero())
                    {
                        return true;
                    }

                    if (!customer.PalletMaxHeight.IsNullOrZero())
                    {
                        return true;
                    }

                    if (customer.IsPalletWrapped == true)
                    {
                        return true;
                    }

                    if (!customer.WrappingTypeId.IsNullOrZero())
                    {
                        return true;
                    }

                    if (customer.IsPalletStrapped == true)
                    {
                        return true;
                    }

                    if (!customer.StrappingTypeId.IsNullOrZero())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void OpenMaterials(string param)
        {
            // Does nothing until a machine has been chosen.
            if (MachineId.IsNullOrZero())
            {
                return;
            }

            // The dialog is bound to the cached materials view model, so every opening from this
            // item shares its state.
            BomRoutingMaterialsBulkAdd bomRoutingMaterialsBulkAdd = new BomRoutingMaterialsBulkAdd(BomRoutingMaterialsInnerViewModel);

            // Sized to 80% of the work area's width and 90% of its height: a 1920 x 1040 work area
            // gives 1536 x 936; the view model's Window is pointed at this child before it opens.
            Child child = new Child(bomRoutingMaterialsBulkAdd)
            {
                WindowState = WindowState.Normal,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                SizeToContent = SizeToContent.Manual,
                Width = SystemParameters.WorkArea.Width * 0.8,
                Height = SystemParameters.WorkArea.Height * 0.9
            };

            (bomRoutingMaterialsBulkAdd.DataContext as BaseViewModel).Window = child;

            // Opened modally with this item's Window as owner; the title comes from a resource
            // key.
            WindowsManager.OpenWindowDialog(child, Window, "Views.MainWindow.Menu.Items.MachinesMaterials.Text");
        }
    }
}
