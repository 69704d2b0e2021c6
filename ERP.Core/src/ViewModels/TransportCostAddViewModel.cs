/*
 * Backs the form that adds a new transport cost. Several properties are built lazily on first read
 * and then cached: a supplier picker, lookup dictionaries for provinces and vehicle types that map
 * an Id to "Code - text", and an inner editable list over the new entity's extensions. SaveAsync
 * stores Model through the shared DbContext, refreshes the list the form was opened from, and
 * reports the outcome through the window's message queue.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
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
    public class TransportCostAddViewModel : BaseAddViewModel<TransportCostModel, TransportCost>
    {
        /// <summary>
        /// The cached values stay null until the matching property is first read.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private Dictionary<int, string> _provincesItems;
        private Dictionary<int, string> _vehicleTypesItems;
        private TransportCostExtensionsInnerEditableListViewModel _transportCostExtensionsInnerEditableListViewModel;

        #region Properties

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if(_suppliersSearchListViewModel == null)
                {
                    // The constructor without an id is used here, while the edit view model passes
                    // the cost's SupplierId.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
            // The setter swaps the cached picker for one supplied by the caller.
            set => _suppliersSearchListViewModel = value;
        }
        public Dictionary<int, string> ProvincesItems
        {
            get
            {
                // The lookup is read once, so provinces added later don't appear until a new view
                // model is built.
                if (_provincesItems == null)
                {
                    using (ProvinceModel provinceModel = new ProvinceModel())
                    {
                        // ToDictionary runs the query before the using block disposes the model,
                        // so the dictionary outlives it; deleted provinces are skipped. Example:
                        // Id 4, Code "AB", Name "North" becomes the entry 4 → "AB - North".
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
                        // Works like the province lookup but shows Description. Example: Id 2,
                        // Code "T1", Description "Van" gives 2 → "T1 - Van".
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
                if( _transportCostExtensionsInnerEditableListViewModel == null )
                {
                    // The entity's own TransportCostExtensions collection is passed with the same
                    // DbContext and Model, so the inner list works on the graph that SaveAsync
                    // stores.
                    _transportCostExtensionsInnerEditableListViewModel = new TransportCostExtensionsInnerEditableListViewModel(Model.Entity.TransportCostExtensions, DbContext, Model);
                }

                return _transportCostExtensionsInnerEditableListViewModel;
            }
        }


        #endregion

        #region Constructors

        public TransportCostAddViewModel(IEditableListViewModel<TransportCostModel, TransportCost> editableListViewModel, TransportCostModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Salva l'elemento
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // A null result from Save counts as a failure and leads to the error message below.
            TransportCost entity = Model.Save(DbContext);

            if (entity != null)
            {
                // The source list's Filter runs again so that list reflects the saved cost.
                SourceEditableListViewModel.Filter();
                // The message is queued through the window's Dispatcher because window elements
                // can only be touched on the UI thread.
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

        }

        public void Duplicate(TransportCostExtension model)
        {
        }
        #endregion
    }
}
