/*
 * Backs the paged list of materials and opens its add, edit, delete and undock windows. The
 * constructor sets a filter that re-runs Filter, a query over the Materials set with no initial
 * restriction, four sort fields and the paginator, then starts the first load. Changing page or
 * sort rebuilds the list through the same ModelBuilder; a page change also passes the chosen page.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Materials;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class MaterialsEditableListViewModel : BaseEditableListViewModel<MaterialModel, Material> 
    {
        #region Constructors
        public MaterialsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new MaterialsFilterViewModel(() => Filter());

            // No extra where expressions are given. Only the always-true default below applies, so
            // all materials are listed until the filter narrows them.
            IQueryBuilder<Material> queryBuilder = new QueryBuilder<Material>(DbContext.Materials, whereExpressions: null);
            
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Code and Description carry explicit indexes 0 and 1. The product type's sort index
            // and the WIP flag are registered without one.
            List<SortableField<Material>> sortableFields = new List<SortableField<Material>>
            {
                new SortableField<Material>(entity => entity.Code, 0),
                new SortableField<Material>(entity => entity.Description, 1),
                new SortableField<Material>(entity => entity.ProductTypeIdComboBoxItem.SortIndex),
                new SortableField<Material>(entity => entity.IsWipMaterial)
            };

            Sorter<Material> sorter = new Sorter<Material>(sortableFields);
            Paginator = new Paginator<Material>(queryBuilder, 15, 7, sorter);

            BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Methods

        public override MaterialModel ModelBuilder(Material entity) => new MaterialModel(entity);

        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new MaterialAdd(this, new MaterialModel(new Material())), false), 
                "Materials.MaterialAdd.Title.Label");
        }

        public override void Edit(MaterialModel model)
        {
            // Only the id is handed to the edit view, not this list's model instance.
            WindowsManager.OpenWindow(new EditWindow(new MaterialEdit(this, model.Entity.Id), false), 
                "Materials.MaterialEdit.Title.Label");
        }

        public override void Delete(MaterialModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new MaterialDeleteViewModel(this, model)
            }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new MaterialsEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            },
                "Views.MainWindow.Menu.Items.Materials.Text");
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Paginator is cast back to the Paginator&lt;Material&gt; assigned in the constructor to
        /// reach its sorter. The direction is set before the rebuild, so the reload uses the new
        /// order.
        /// </summary>
        public override void Sort(SortableField<Material> sortableField)
        {
            (Paginator as Paginator<Material>).Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
