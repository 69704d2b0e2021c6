/*
 * Lists the top-level customer mark-ups held in a father collection and opens the add and edit
 * dialogs that work on them. The collection and the database context are handed to the base class
 * and shared with those dialogs, which add to it, remove from it and refresh it through
 * "ModelsList". Add builds a fresh entity and lets the command parameter pick a father. Edit
 * derives the mark-up type from the entity's category before opening the edit dialog.
 */
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomerMarkUps;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class CustomerMarkUpsInnerEditableListViewModel : BaseInnerEditableListViewModel<CustomerMarkUpModel, CustomerMarkUp>
    {
        #region Attributes

        private CustomerMarkUpModel _selectedModel;

        #endregion Attributes

        #region Properties

        public CustomerMarkUpModel SelectedModel
        {
            get
            {
                return this._selectedModel;
            }
            set
            {
                this._selectedModel = value;

                this.NotifyPropertyChanged("SelectedModel");
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The filter keeps mark-ups that have neither a father id nor a father object and are not
        /// IsDeleted; testing both covers a child linked in memory whose FatherCustomerMarkUpId is
        /// not set yet.
        /// </summary>
        public CustomerMarkUpsInnerEditableListViewModel(ObservableCollection<CustomerMarkUp> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext, (x) => !x.FatherCustomerMarkUpId.HasValue && x.FatherCustomerMarkUp == null && !x.IsDeleted)
        {
        }

        #endregion Constructors

        #region Methods

        #region Implemented Methods

        public override void Add(object param)
        {
            CustomerMarkUp entity = new CustomerMarkUp();
            // A parameter that is not a CustomerMarkUpModel becomes a null father, so the dialog
            // starts a top-level product-category mark-up; a model parameter starts a child
            // quantity mark-up under it.
            DynaWindow window = new AddWindow(new CustomerMarkUpAdd(this, new CustomerMarkUpModel(entity), param as CustomerMarkUpModel), false);
            WindowsManager.OpenWindowDialog(window, this.Window, "CustomerMarkUps.CustomerMarkUpAdd.Title.Label");
        }

        public override void Delete(CustomerMarkUpModel model)
        {
        }

        public override void Edit(CustomerMarkUpModel model)
        {
            //Get the current type of seeing this markup edition
            MarkUpType selectedMarkUpType = (model.Entity.ProductCategoryId.IsNullOrZero() ? MarkUpType.Quantity : MarkUpType.ProductCategory);

            DynaWindow window = new EditWindow(new CustomerMarkUpEdit(this, model, selectedMarkUpType), false);
            WindowsManager.OpenWindowDialog(window, this.Window, "CustomerMarkUps.CustomerMarkUpEdit.Title.Label");
        }

        /// <summary>
        /// Wraps each entity of the father collection in its model for display.
        /// </summary>
        public override CustomerMarkUpModel ModelBuilder(CustomerMarkUp entity)
        {
            return new CustomerMarkUpModel(entity);
        }

        #endregion Implemented Methods

        #endregion Methods
    }
}
