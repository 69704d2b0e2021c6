/*
 * Backs the sales agent edit form. The agent is loaded by Id into this view model's DbContext
 * together with its commission adjustments and their related customers and product categories.
 * Cost options come from a cached combo query. An inner editable list over the agent's adjustments
 * is built on the same DbContext that SaveAsync passes to Model.Save. Cancelling closes the form
 * and reloads the agent from the database.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Provides the respective view model for the SalesAgentEdit user control (view).
    /// </summary>
    public class SalesAgentEditViewModel : BaseEditViewModel<SalesAgentModel, SalesAgent>
    {
        #region Fields

        private Dictionary<int, string> _salesAgentCostsComboItems;

        /// <summary>
        /// Created on the first read of its property, after the constructor has set Model.
        /// </summary>
        private SalesAgentCommissionAdjustmentsInnerEditableListViewModel _salesAgentCommissionAdjustmentsInnerEditableListViewModel;

        #endregion // Fields

        #region Properties

        public Dictionary<int, string> SalesAgentCostsComboItems 
        {
            get
            {
                if (_salesAgentCostsComboItems == null)
                {
                    using (var comboBoxItemQueryModel = new ComboBoxItemModel())
                    {
                        // Same query as the add form: non-deleted UsersCosts combo items keyed by
                        // Id, built once and then cached.
                        _salesAgentCostsComboItems = comboBoxItemQueryModel.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts",
                            new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _salesAgentCostsComboItems;
            }
        }

        public SalesAgentCommissionAdjustmentsInnerEditableListViewModel SalesAgentCommissionAdjustmentsInnerEditableListViewModel 
        {
            get
            {
                if (_salesAgentCommissionAdjustmentsInnerEditableListViewModel == null)
                {
                    // Gets the agent's loaded adjustments collection, this view model's DbContext
                    // and the agent entity itself, which are the same tracked objects and context
                    // that SaveAsync hands to Model.Save.
                    _salesAgentCommissionAdjustmentsInnerEditableListViewModel = 
                        new SalesAgentCommissionAdjustmentsInnerEditableListViewModel(
                            Model.Entity.SalesAgentCommissionAdjustments, DbContext, Model.Entity);
                }

                return _salesAgentCommissionAdjustmentsInnerEditableListViewModel;
            }
        }

        #endregion // Properties

        #region Constructors

        public SalesAgentEditViewModel(
            IEditableListViewModel<SalesAgentModel, SalesAgent> editableListViewModel, int salesAgentId) : 
            base(editableListViewModel, salesAgentId)
        {
            // Include paths cover the adjustments, each adjustment's Customer and ProductCategory,
            // and, through an adjustment's father, the father's children with their Customer and
            // ProductCategory. Using nameof keeps every path in step with the entity property
            // names.
            Model = new SalesAgentModel(salesAgentId, DbContext, new List<string>() 
            { 
                nameof(SalesAgent.SalesAgentCommissionAdjustments),
                $"{nameof(SalesAgent.SalesAgentCommissionAdjustments)}.{nameof(SalesAgentCommissionAdjustment.Customer)}",
                $"{nameof(SalesAgent.SalesAgentCommissionAdjustments)}.{nameof(SalesAgentCommissionAdjustment.ProductCategory)}",
                $"{nameof(SalesAgent.SalesAgentCommissionAdjustments)}.{nameof(SalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment)}.{nameof(SalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment.ChildrenSalesAgentCommissionAdjustments)}.{nameof(SalesAgentCommissionAdjustment.Customer)}",
                $"{nameof(SalesAgent.SalesAgentCommissionAdjustments)}.{nameof(SalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment)}.{nameof(SalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment.ChildrenSalesAgentCommissionAdjustments)}.{nameof(SalesAgentCommissionAdjustment.ProductCategory)}",
            });

            // Runs only after Model is assigned above.
            InitializeViewModel();
        }

        #endregion // Constructors

        #region Main Methods

        /// <summary>
        /// Saves
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Null means the save failed; on success the source list is refreshed before the
            // snackbar message is queued.
            var finalEntity = Model.Save(DbContext);
            if (finalEntity != null)
            {
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label") as string));
                return true;
            }
            else
            {
                // The failure message is queued on the window's dispatcher, and false is returned
                // below.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "") as string));
            }

            return false;
        }

        /// <summary>
        /// Cancels
        /// </summary>
        public async override Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            // Runs after the close request. The awaited reload replaces the agent's tracked values
            // with the stored ones, so edits from the cancelled form are dropped.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        #endregion // Main Methods
    }
}
