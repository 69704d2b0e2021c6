/*
 * Lists purchase qualities in a paged, sortable grid and opens the add, edit and undocked-list
 * windows for them. The constructor wires everything in order: a filter view model bound to the
 * base Filter, a query that eagerly loads the supplier and both liner colours, a sorter over seven
 * columns, and a paginator built from both. Only after that does it start loading the list, with
 * ModelBuilder wrapping each PurchaseQuality entity in a PurchaseQualityModel.
 */
using System.Data.Entity;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseQualities;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Linq.Expressions;
using static System.Windows.Input.Keyboard;
using ERP.Core.UserControls;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using static System.Windows.WindowState;

namespace ERP.Core.ViewModels.PurchaseQualities
{
    public class PurchaseQualitiesEditableListViewModel : BaseEditableListViewModel<PurchaseQualityModel, PurchaseQuality>
    {
        #region Constructors

        public PurchaseQualitiesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new PurchaseQualitiesFilterViewModel(Filter);

            // Navigation properties named here are handed to the query builder so supplier and
            // colour data come back with each row.
            List<string> includes = new()
            {
                nameof(PurchaseQuality.Supplier),
                nameof(PurchaseQuality.InnerlinerColorIdComboBoxItem),
                nameof(PurchaseQuality.OuterlinerColorIdComboBoxItem)
            };
            IQueryBuilder<PurchaseQuality> queryBuilder = new QueryBuilder<PurchaseQuality>(DbContext.PurchaseQualities, includes: includes);

            // The default condition accepts every entity, so no rows are excluded before user
            // filters apply.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            //Ordenação
            List<SortableField<PurchaseQuality>> sortableFields = new()
            {
                new SortableField<PurchaseQuality>(entity => entity.Code, 1),
                new SortableField<PurchaseQuality>(entity => entity.Description),
                new SortableField<PurchaseQuality>(entity => entity.Supplier.Name1),
                new SortableField<PurchaseQuality>(entity => entity.Ect.ToString()),
                new SortableField<PurchaseQuality>(entity => entity.Grammage.ToString()),
                new SortableField<PurchaseQuality>(entity => entity.Thickness.ToString()),
                new SortableField<PurchaseQuality>(entity => entity.Price.ToString()),
            };

            ISorter<PurchaseQuality> sorter = new Sorter<PurchaseQuality>(sortableFields);

            Paginator = new Paginator<PurchaseQuality>(queryBuilder, 15, 7, sorter);

            // Started only once Paginator is assigned; ModelBuilder is passed as the factory that
            // turns each loaded entity into a row model.
            BuildListAsync(ModelBuilder);
            // Lets controls bound to the sort command re-query whether it can run now that a
            // sorter exists.
            SortCommand.RaiseCanExecuteChanged();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Adds start from a model around a fresh, unsaved PurchaseQuality, and the list view model
        /// is passed in so the add screen can reach it.
        /// </summary>
        public override void Add(object param) => WindowsManager.OpenWindow(new AddWindow(new PurchaseQualityAdd(this, new PurchaseQualityModel(new PurchaseQuality()))),
                                                                            "PurchaseQualities.PurchaseQualityAdd.Title.Label");

        /// <summary>
        /// Only the Id is passed, so the edit screen loads its own copy of the entity instead of
        /// sharing the row's model.
        /// </summary>
        public override void Edit(PurchaseQualityModel model) => WindowsManager.OpenWindow(new EditWindow(new PurchaseQualityEdit(this, model.Entity.Id)),
                                                                                           "PurchaseQualities.PurchaseQualityEdit.Title.Label");
        public override void Delete(PurchaseQualityModel model)
        {
        }
        public override void UndockEditableList(object param)
        {
            // Base handling runs first; then a new, separate list control is hosted in a maximized
            // child window whose size is not driven by its content.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PurchaseQualitiesEditableList()))
            {
                WindowState = Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.PurchaseQualities.Text");
        }

        public override PurchaseQualityModel ModelBuilder(PurchaseQuality entity = null)
        {
            // A null entity is passed straight through to the model constructor.
            return new PurchaseQualityModel(entity);
        }

        #endregion
    }
}
