/*
 * Manages an editable inner list of rebate product categories, tied to the parent collection and
 * database context handed to the base class. Entities are wrapped in RebateProductCategoryModel.
 * Add and edit open modal dialogs whose controls receive this view model, so they can work back
 * through it.
 */
namespace ERP.Core.ViewModels.RebateProductCategories
{
    using System.Collections.ObjectModel;

    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.RebateProductCategories;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;

    public class RebateProductCategoriesInnerEditableListViewModel : BaseInnerEditableListViewModel<RebateProductCategoryModel, RebateProductCategory>
    {
        private bool disposedValue;

        public RebateProductCategoriesInnerEditableListViewModel(ObservableCollection<RebateProductCategory> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }

        public override RebateProductCategoryModel ModelBuilder(RebateProductCategory entity)
        {
            return new RebateProductCategoryModel(entity);
        }

        public override void Add(object param)
        {
            // The add form fills in a fresh, empty RebateProductCategory wrapped in a model.
            DynaWindow window = new AddWindow(new RebateProductCategoryAdd(this, new RebateProductCategoryModel(new RebateProductCategory())), false);

            // Opens modally over this view model's Window, with the title given as a resource key.
            WindowsManager.OpenWindowDialog(window, Window, "ProductCategories.ProductCategoryAdd.Title.Text");
        }

        public override void Delete(RebateProductCategoryModel model)
        {
        }

        public override void Edit(RebateProductCategoryModel model)
        {
            // Unlike Add, this passes the existing model, so the form edits the item already in
            // the list.
            DynaWindow window = new EditWindow(new RebateProductCategoryEdit(this, model), false);

            WindowsManager.OpenWindowDialog(window, Window, "ProductCategories.ProductCategoryEdit.Title.Text");
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed on every call; the flag only records that this level has
            // been disposed.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
    }
}
