/*
 * Drives the searchable product line list. It creates its filter view model on first use, builds
 * the search window around the list control, and opens a product line either for editing or
 * read-only. Add opens a window for a new product line, and when that window finishes it passes
 * the new id to AfterAdd and selects that row.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Products;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.ProductLines
{
    public class ProductLinesDynaSearchListViewModel : BaseDynaSearchListViewModel<ProductLinesDynaSearchItem>
    {
        private ProductLinesDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<ProductLinesDynaSearchItem> FilterViewModel
        {
            get
            {
                // The filter view model is created once, with BuildList as its callback, so its
                // filter text persists across reads of this property.
                if (_filterViewModel == null)
                {
                    _filterViewModel = new ProductLinesDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }

        /// <summary>
        /// A new list is returned on every read. Its one entry is the type name of the editable
        /// product line list control.
        /// </summary>
        public override List<string> MenuItems => new List<string> { "ERP.Core.UserControls.ProductLines.ProductLinesEditableList" };

        public ProductLinesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {

        }

        public ProductLinesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new UserControls.ProductLines.ProductLinesDynaSearchList() { DataContext = this });
        }

        public override void Open(ProductLinesDynaSearchItem searchItem, bool canEdit)
        {
            DynaWindow window = null;
            // The same edit page is used for both windows; canEdit only decides whether it goes
            // into an EditWindow or a ViewWindow. The page gets a null list view model and the
            // item's Id.
            UserControls.ProductLines.ProductLineEdit page = new UserControls.ProductLines.ProductLineEdit(null, searchItem.Id);

            if (canEdit)
            {
                window = new EditWindow(page);
            }
            else
            {
                window = new ViewWindow(page);
            }

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(window, "ProductLines.ProductLineEdit.Title.Label");
        }

        public override void Add(object param)
        {
            // A fresh ProductLine entity is wrapped in a model and handed to the add page, again
            // with a null list view model.
            using var ProductLineModel = new Models.ProductLineModel(new Database.ProductLine());

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
                new AddWindow(new UserControls.ProductLines.ProductLineAdd(null, ProductLineModel), false) { Height = 600, Width = 1300 },
                "ProductCategories.ProductCategoryAdd.Title.Text",
                () =>
                {
                    // This runs when the add window finishes. AfterAdd is invoked only if
                    // something is attached to it, and then the row with the new entity's Id is
                    // selected.
                    AfterAdd?.Invoke(ProductLineModel.Entity.Id);
                    SetSelectedModel(ProductLineModel.Entity.Id);
                });
        }
    }
}
