/*
 * Wraps each RebateTransactionType of a parent collection as a RebateTransactionTypeModel for an
 * editable list. Add and edit open modal forms that receive this view model. Listing and the
 * Window that owns the dialogs come from the base class.
 */
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.RebateTransactionTypes
{
    public class RebateTransactionTypesInnerEditableListViewModel : BaseInnerEditableListViewModel<RebateTransactionTypeModel, RebateTransactionType>
    {
        public RebateTransactionTypesInnerEditableListViewModel(ObservableCollection<RebateTransactionType> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        /// <summary>
        /// Factory the base list uses to turn each entity into its model.
        /// </summary>
        public override RebateTransactionTypeModel ModelBuilder(RebateTransactionType entity)
        {
            return new RebateTransactionTypeModel(entity);
        }

        public override void Add(object param)
        {
            // The add form gets this view model and a model around a new, empty entity. The title
            // key sits under TransactionTypes rather than RebateTransactionTypes.
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.RebateTransactionTypes.RebateTransactionTypeAdd(
                this,
                new RebateTransactionTypeModel(new RebateTransactionType())));
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, Window,
             "TransactionTypes.TransactionTypeAdd.Title.Label");
        }

        public override void Delete(RebateTransactionTypeModel model)
        {
        }

        public override void Edit(RebateTransactionTypeModel model)
        {
            // The edit form works on the model instance passed in.
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new UserControls.RebateTransactionTypes.RebateTransactionTypeEdit(
                this,
                model));
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, Window,
             "TransactionTypes.TransactionTypeEdit.Title.Label");
        }

        #region Disposable Support

        private bool disposedValue;

        /// <summary>
        /// The base dispose runs on every call. The flag only records that a dispose has happened.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion
    }
}
