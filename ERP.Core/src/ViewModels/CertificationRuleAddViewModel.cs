/*
 * Supports creating a certification rule: three lookup dictionaries fill its transaction type,
 * product group and deposit pickers, and saving hands the model to the base view model's
 * DbContext. Each dictionary is loaded on first read from its own short-lived database context and
 * then kept for the life of the view model. A successful save refreshes the source list and queues
 * a message on the window, and a failed one queues an error message instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Products;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels
{
    public class CertificationRuleAddViewModel : BaseAddViewModel<CertificationRuleModel, CertificationRule>
    {
        #region Private Fields

        private Dictionary<int, string> _transationTypesComboItems;

        private Dictionary<int, string> _productGroupsComboItems;

        private Dictionary<int, string> _depositsComboItems;

        #endregion Private Fields

        #region Public Properties

        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                // Loaded only on first access, so types added or deleted later do not show until a
                // new view model is created. Deleted rows are left out, and each label joins code
                // and description, so code T1 with description Sale reads T1 - Sale.
                if (_transationTypesComboItems == null)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _transationTypesComboItems = context.TransactionTypes.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _transationTypesComboItems;
            }
        }

        public Dictionary<int, string> ProductGroupsComboItems
        {
            get
            {
                if (_productGroupsComboItems == null)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productGroupsComboItems = context.ProductGroups.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _productGroupsComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _depositsComboItems = context.Deposits.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _depositsComboItems;
            }
        }
        #endregion Public Properties

        public CertificationRuleAddViewModel(IEditableListViewModel<CertificationRuleModel, CertificationRule> editableListViewModel, CertificationRuleModel entityModel) 
            : base(editableListViewModel, entityModel)
        {
        }

        #region Public Methods
        public async override Task CancelAsync()
        {

        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save is treated as a failed save, and any other result
            // counts as success.
            var result = Model.Save(DbContext);
            if (result != null)
            {

                // Re-runs the list's filter so the new rule appears; the null check lets this view
                // model work without a source list.
                SourceEditableListViewModel?.Filter();
                // Dispatcher.Invoke runs the message queueing on the window's UI thread and blocks
                // until it finishes.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

                return false;
            }
        }
        #endregion Public Methods
    }
}
