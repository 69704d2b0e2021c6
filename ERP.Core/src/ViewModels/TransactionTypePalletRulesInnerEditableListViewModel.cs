using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TransactionTypePalletRules;
using ERP.Database;
using System;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for editing the TransactionTypePalletRules inner editable list.
    /// Extends BaseInnerEditableListViewModel class
    /// </summary>
    public class TransactionTypePalletRulesInnerEditableListViewModel : BaseInnerEditableListViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fatherCollection">ObservableCollection of the father entity to be saved later.</param>
        /// <param name="dbContext">Database connection to be used.</param>
        public TransactionTypePalletRulesInnerEditableListViewModel(ObservableCollection<TransactionTypePalletRule> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        /// <summary>
        /// Create a new model.
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // A new empty pallet rule is wrapped in a model; the add form gets this list so it can
            // add the entity to the father collection saved later.
            var addTransactionTypePalletRulesTransactionTypePalletRuleWindow = new AddWindow(new TransactionTypePalletRuleAdd(this, new TransactionTypePalletRuleModel(new TransactionTypePalletRule())), false);
            // Shown as a dialog owned by this list's window, with the title taken from the given
            // resource key.
            WindowsManager.OpenWindowDialog(addTransactionTypePalletRulesTransactionTypePalletRuleWindow, Window, "TransactionTypePalletRules.TransactionTypePalletRuleAdd.Title.Label");
            return;
        }

        /// <summary>
        /// Delete an existing model.
        /// </summary>
        /// <param name="model">The model to delete.</param>
        public override void Delete(TransactionTypePalletRuleModel model)
        {
            // Deleting a pallet rule from this list is not supported and throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Edit an existing model.
        /// </summary>
        /// <param name="model">The model to edit.</param>
        public override void Edit(TransactionTypePalletRuleModel model)
        {
            // The model is edited in place, so changes go straight to the entity in the father
            // collection.
            var editTransactionTypePalletRulesTransactionTypePalletRuleWindow = new EditWindow(new TransactionTypePalletRuleEdit(this, model), false);
            WindowsManager.OpenWindowDialog(editTransactionTypePalletRulesTransactionTypePalletRuleWindow, Window, "TransactionTypePalletRules.TransactionTypePalletRuleEdit.Title.Label");
            return;
        }

        /// <summary>
        /// Builds a model based on an entity.
        /// </summary>
        /// <param name="entity">The entity to be modeled.</param>
        /// <returns>The built model</returns>
        public override TransactionTypePalletRuleModel ModelBuilder(TransactionTypePalletRule entity)
        {
            // Builds the model from the given entity without loading anything from the database.
            return new TransactionTypePalletRuleModel(entity);
        }
    }
}
