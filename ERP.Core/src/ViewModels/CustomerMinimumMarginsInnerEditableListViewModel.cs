/*
 * Lists customer minimum margins held in a father collection and opens the add and edit dialogs
 * for them. The collection and database context go to the base class and are shared with those
 * dialogs, which change the collection and refresh the list through "ModelsList". No filter is
 * passed to the base, unlike the mark-up list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomerMinimumMargins;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class CustomerMinimumMarginsInnerEditableListViewModel : BaseInnerEditableListViewModel<CustomerMinimumMarginModel, CustomerMinimumMargin>
    {
        #region Constructors

        public CustomerMinimumMarginsInnerEditableListViewModel(ObservableCollection<CustomerMinimumMargin> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        #endregion Constructors

        #region Methods

        #region Implemented Methods

        public override void Add(object param)
        {
            // A new, untracked entity; it joins the father collection only if the add dialog
            // saves.
            CustomerMinimumMargin entity = new CustomerMinimumMargin();
            DynaWindow window = new AddWindow(new CustomerMinimumMarginAdd(this, new CustomerMinimumMarginModel(entity)), false);
            WindowsManager.OpenWindowDialog(window, this.Window, "CustomerMinimumMargins.CustomerMinimumMarginAdd.Title.Label");
        }

        public override void Delete(CustomerMinimumMarginModel model)
        {

        }

        public override void Edit(CustomerMinimumMarginModel model)
        {
            // The edit dialog works on the same model and entity the list shows, so edits apply to
            // the listed entity.
            DynaWindow window = new EditWindow(new CustomerMinimumMarginEdit(this, model), false);
            WindowsManager.OpenWindowDialog(window, this.Window, "CustomerMinimumMargins.CustomerMinimumMarginEdit.Title.Label");
        }

        /// <summary>
        /// Wraps each entity of the father collection in its model for display.
        /// </summary>
        public override CustomerMinimumMarginModel ModelBuilder(CustomerMinimumMargin entity)
        {
            return new CustomerMinimumMarginModel(entity);
        }

        #endregion Implemented Methods

        #endregion Methods
    }
}
