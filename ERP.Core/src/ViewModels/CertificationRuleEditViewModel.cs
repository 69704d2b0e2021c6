/*
 * Supports editing an existing certification rule. The constructor loads the rule and its related
 * transaction type, product group and deposits into the base view model's DbContext, and three
 * lookup dictionaries fill the pickers, each read once from its own short-lived context. Saving
 * writes through that same DbContext and refreshes the source list. Cancelling closes the dialog
 * and reloads the entity so that unsaved edits are dropped.
 */
using System;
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
using Microsoft.Web.WebView2.Core;

namespace ERP.Core.ViewModels
{
    public class CertificationRuleEditViewModel : BaseEditViewModel<CertificationRuleModel, CertificationRule>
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
                // Filled on first access only and cached after that; deleted transaction types are
                // skipped, and each label reads code, a spaced dash, then description.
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

        public CertificationRuleEditViewModel(
            IEditableListViewModel<CertificationRuleModel, CertificationRule> editableListViewModel, int CertificationRuleId) : base(editableListViewModel, CertificationRuleId, null)
        {
            // Navigation properties that are passed to the model constructor together with the
            // rule's Id.
            var includeProperties = new List<string> { "TransactionType", "ProductGroup", "HolderDeposit", "Deposit" };
            // The base constructor receives null for the model, so the loaded model is assigned
            // here. It is bound to the base DbContext, which SaveAsync and CancelAsync later use.
            Model = new CertificationRuleModel(CertificationRuleId, DbContext, includeProperties);
            // Runs only once Model holds the loaded rule.
            InitializeViewModel();
        }

        /// <summary>
        /// Intenta guardar los datos del usuario en el diálogo de edición en la 
        /// base de datos. El método llama a <see cref="BaseModel.Save"/> y,
        /// dependiendo de si el guardado fue exitoso o no, muestra un mensaje 
        /// en el <see cref="MainWindow"/>.
        /// </summary>
        /// <returns>
        /// * <c>true</c> si el guardado fue exitoso, y
        /// * <c>false</c> si el guardado no fue exitoso.
        /// </returns>
        public async override Task<bool> SaveAsync()
        {
            // A null result is taken as a failed save, and any other result counts as success.
            var result = Model.Save(DbContext);
            if (result != null)
            {
                SourceEditableListViewModel?.Filter();
                Window.Dispatcher.Invoke(() =>
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

                return false;
            }
        }
        public async override Task CancelAsync()
        {
            // The dialog closes first, on the UI thread through the application dispatcher, before
            // the entity is reloaded.
            Application.Current.Dispatcher.Invoke(CloseDialog);

            // A new entity has no stored row to reload from, so only existing rules are refreshed.
            // Reloading overwrites the tracked values with the database ones, which drops unsaved
            // edits held in the shared DbContext.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


        #endregion Dispose
    }
}
