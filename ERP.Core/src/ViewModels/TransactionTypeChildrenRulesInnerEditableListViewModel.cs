using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TransactionTypeChildrenRules;
using ERP.Database;
using System;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for editing the TransactionTypeChildrenRules inner editable list.
    /// Extends BaseInnerEditableListViewModel class
    /// </summary>
    public class TransactionTypeChildrenRulesInnerEditableListViewModel : BaseInnerEditableListViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fatherCollection">ObservableCollection of the father entity to be saved later.</param>
        /// <param name="dbContext">Database connection to be used.</param>
        public TransactionTypeChildrenRulesInnerEditableListViewModel(ObservableCollection<TransactionTypeChildrenRule> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        /// <summary>
        /// Create a new model.
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // The rule is built around a new, empty entity and passed with this list, so the add
            // form can put it into the father collection, which is saved later with the
            // transaction type.
            var addTransactionTypeChildrenRulesTransactionTypeChildrenRuleWindow = new AddWindow(new TransactionTypeChildrenRuleAdd(this, new TransactionTypeChildrenRuleModel(new TransactionTypeChildrenRule())), false);
            // Opened as a dialog owned by this list's window; the last argument is the resource
            // key of the title.
            WindowsManager.OpenWindowDialog(addTransactionTypeChildrenRulesTransactionTypeChildrenRuleWindow, Window, "TransactionTypeChildrenRules.TransactionTypeChildrenRuleAdd.Title.Label");

            return;
        }

        /// <summary>
        /// Delete an existing model.
        /// </summary>
        /// <param name="model">The model to delete.</param>
        public override void Delete(TransactionTypeChildrenRuleModel model)
        {
            // Deleting a child rule from this list is not supported and throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Edit an existing model.
        /// </summary>
        /// <param name="model">The model to edit.</param>
        public override void Edit(TransactionTypeChildrenRuleModel model)
        {
            // The existing model is passed as is, so edits change the entity already in the father
            // collection.
            var editTransactionTypeChildrenRulesTransactionTypeChildrenRuleWindow = new EditWindow(new TransactionTypeChildrenRuleEdit(this, model), false);
            WindowsManager.OpenWindowDialog(editTransactionTypeChildrenRulesTransactionTypeChildrenRuleWindow, Window, "TransactionTypeChildrenRules.TransactionTypeChildrenRuleEdit.Title.Label");

            return;
        }

        /// <summary>
        /// Builds a model based on an entity.
        /// </summary>
        /// <param name="entity">The entity to be modeled.</param>
        /// <returns>The built model</returns>
        public override TransactionTypeChildrenRuleModel ModelBuilder(TransactionTypeChildrenRule entity)
        {
            // Wraps the entity without a database lookup, as the entities already come from the
            // father collection.
            return new TransactionTypeChildrenRuleModel(entity);
        }
    }
}
