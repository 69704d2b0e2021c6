using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Brands;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Lists brands with filtering, sorting and paging, and opens the add, edit, delete and
    /// undocked windows that work on that list. The filter view model, the add and edit windows and
    /// the delete dialog all get this instance, and each calls back into Filter to reload the
    /// current page after a change.
    /// </summary>
    public class BrandsEditableListViewModel : BaseEditableListViewModel<BrandModel, Brand>
    {
        public BrandsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Any change in the filter view model runs Filter, which rebuilds the list.
            FilterViewModel = new BrandsFilterViewModel(() => Filter());

            IQueryBuilder<Brand> queryBuilder = new QueryBuilder<Brand>(DbContext.Brands);
            // An always-true default condition, so the unfiltered query returns every brand.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            Sorter<Brand> sorter = new Sorter<Brand>(new List<SortableField<Brand>>
            {
                new SortableField<Brand>(entity => entity.Code),
                new SortableField<Brand>(entity => entity.Description, 1)
            });
            Paginator = new Paginator<Brand>(queryBuilder, 15, 7, sorter);

            // Loads the first page as soon as the view model is built.
            BuildListAsync(ModelBuilder);
        }

        public override BrandModel ModelBuilder(Brand entity)
        {
            return new BrandModel(entity);
        }

        public override void Add(object param)
        {
            // Opens the add window with a fresh, unsaved Brand wrapped in a model.
            WindowsManager.OpenWindow(new AddWindow(new BrandAdd(this, new BrandModel(new Brand())), false), "Brands.BrandAdd.Title.Label");
        }

        public override void Edit(BrandModel model)
        {
            // Only the id is passed, and the edit view model loads its own copy of the brand.
            WindowsManager.OpenWindow(new EditWindow(new BrandEdit(this, model.Entity.Id), false), "Brands.BrandEdit.Title.Label");
        }

        public override void Delete(BrandModel model)
        {
            // Deletion goes through a confirmation dialog. BrandDeleteViewModel does the delete
            // and then re-filters this list.
            ShowDialog(new ConfirmDeletionDialog { DataContext = new BrandDeleteViewModel(this, model) }.BuildContentPresenterTemplate(), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // After the base handling, a new brand list control is hosted in a maximized child
            // window whose size is not tied to its content.
            WindowsManager.OpenWindow(new Child(new BrandsEditableList().BuildContentPresenterTemplate())
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Brands.Text");
        }
    }
}
