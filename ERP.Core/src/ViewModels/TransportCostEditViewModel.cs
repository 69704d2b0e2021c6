/*
 * Backs the form that edits an existing transport cost loaded by Id. The constructor loads Model
 * with the cost's extensions, and each extension's TransportCost and City, already included, then
 * calls InitializeViewModel. Lookups, the supplier picker and two inner lists are built on first
 * read and cached; the adjustments list is tied to this record through a table Id and record Id
 * pair. SaveAsync stores the changes and refreshes the source list. CancelAsync closes the dialog
 * and reloads a stored entity from the database. Dispose also disposes the supplier picker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Filters;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Core.Models;
using ERP.Core.ViewModels.TransportCostExtensions;

namespace ERP.Core.ViewModels
{
    public class TransportCostEditViewModel : BaseEditViewModel<TransportCostModel, TransportCost>
    {
        private TransportCostAdjustmentsInnerEditableListViewModel _transportCostAdjustmentsInnerEditableListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private Dictionary<int, string> _provincesItems;
        private Dictionary<int, string> _vehicleTypesItems;
        private TransportCostExtensionsInnerEditableListViewModel _transportCostExtensionsInnerEditableListViewModel;
        private bool disposedValue;
        #region Properties

        public TransportCostAdjustmentsInnerEditableListViewModel TransportCostAdjustmentsInnerEditableListViewModel
        { 
            get
            {
                if(_transportCostAdjustmentsInnerEditableListViewModel == null)
                {
                    // Adjustments are linked by the table Id of Model plus the entity Id, and
                    // soft-deleted ones are left out. The ObservableCollection is filled once,
                    // when this property is first read.
                    ObservableCollection<TransportCostAdjustment> collection = new ObservableCollection<TransportCostAdjustment>(DbContext.TransportCostAdjustments.Where(x => x.TableId == Model.Table.Id && x.TableRecordId == Model.Entity.Id && !x.IsDeleted));
                    // The same DbContext and both Ids are passed in, so the inner list works
                    // against this record in the shared context.
                    _transportCostAdjustmentsInnerEditableListViewModel = new TransportCostAdjustmentsInnerEditableListViewModel(collection, DbContext, true, Model.Table.Id, Model.Entity.Id);
                }

                return _transportCostAdjustmentsInnerEditableListViewModel;
            }
        }
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // The current SupplierId goes to the id constructor of the picker.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId, Window);
                }
                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }
        public Dictionary<int, string> ProvincesItems
        {
            get
            {
                if (_provincesItems == null)
                {
                    using (ProvinceModel provinceModel = new ProvinceModel())
                    {
                        // Deleted provinces are skipped, and each entry maps an Id to "Code -
                        // Name", for example 4 → "AB - North".
                        _provincesItems = provinceModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Name}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _provincesItems;
            }
        }

        public Dictionary<int, string> VehicleTypesItems
        {
            get
            {
                if (_vehicleTypesItems == null)
                {
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                    {
                        // Deleted vehicle types are skipped, and each entry maps an Id to "Code -
                        // Description".
                        _vehicleTypesItems = vehicleTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _vehicleTypesItems;
            }
        }

        public TransportCostExtensionsInnerEditableListViewModel TransportCostExtensionsInnerEditableListViewModel
        {
            get
            {
                if (_transportCostExtensionsInnerEditableListViewModel == null)
                {
                    // The loaded entity's extensions collection and the shared DbContext are
                    // passed in, so edits in the inner list change the same graph that SaveAsync
                    // stores.
                    _transportCostExtensionsInnerEditableListViewModel = new TransportCostExtensionsInnerEditableListViewModel(Model.Entity.TransportCostExtensions, DbContext, Model);
                }

                return _transportCostExtensionsInnerEditableListViewModel;
            }
        }

        #endregion

        #region Constructors

        public TransportCostEditViewModel(IEditableListViewModel<TransportCostModel, TransportCost> editableListViewModel, int transportCostId) : base(editableListViewModel, transportCostId)
        {
            // The include paths are built with nameof, so a renamed property changes the path
            // strings with it. The second and third paths load, for each extension, its
            // TransportCost and City.
            Model = new TransportCostModel(transportCostId, DbContext, new List<string>()
            {
                nameof(TransportCost.TransportCostExtensions),
                $"{nameof(TransportCost.TransportCostExtensions)}.{nameof(TransportCostExtension.TransportCost)}",
                $"{nameof(TransportCost.TransportCostExtensions)}.{nameof(TransportCostExtension.City)}"
            });
            // InitializeViewModel runs only after Model is assigned, so anything it reads from
            // Model sees the loaded entity.
            InitializeViewModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Salva l'entità
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // A null result from Save counts as a failure.
            TransportCost entity = Model.Save(DbContext);

            if (entity != null)
            {
                // The source list's Filter runs again so it reflects the saved values.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                
                return true;
            }

            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")); });
            return false;
        }

        /// <summary>
        /// Annulla
        /// </summary>
        public override async Task CancelAsync()
        {
            // The dialog is closed on the application's UI thread before the entity is reloaded.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });

            // A new entity has no stored row to restore from, so only existing ones are reloaded.
            // The reload puts the database values back into the entity's own properties.
            if (!Model.Entity.IsNew)
            {
                // Si ripristina le condizioni esistenti nel database
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // This goes through the property, so a picker is created here if none was read
                    // before, and then disposed.
                    SuppliersSearchListViewModel.Dispose();
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
