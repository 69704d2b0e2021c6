using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CarriageTypes;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel class for carriage types editable list UserControl.
    /// </summary>
    public class CarriageTypesEditableListViewModel : BaseEditableListViewModel<CarriageTypeModel, CarriageType>
    {

        /// <summary>
        /// Constructor method for CarriageTypesEditableListViewModel class.
        /// </summary>
        /// <param name="shouldPaginate">Defines if viewmodel's list should use pagination.</param>
        public CarriageTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Filtering goes through a lambda that calls this list's Filter.
            this.FilterViewModel = new CarriageTypesFilterViewModel(() => { this.Filter(); });

            // No navigation names are passed, since every sort field below is a column on the
            // entity itself.
            IQueryBuilder<CarriageType> queryBuilder = new QueryBuilder<CarriageType>(DbContext.CarriageTypes, null, null, null, null);

            // A where clause that keeps every row, so the default query filters nothing out.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only Description starts sorted, ascending. IsDefault is sorted as a value, not as a
            // string.
            Sorter<CarriageType> sorter = new(new()
            {
                new SortableField<CarriageType>(entity => entity.Code, SortDirection.None, 0),

                new SortableField<CarriageType>(entity => entity.Description, SortDirection.Ascending, 0),

                new SortableField<CarriageType>(entity => entity.IsDefault, SortDirection.None, 0),
            });

            // Fifteen rows per page and at most seven page buttons.
            this.Paginator = new Paginator<CarriageType>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            // Not awaited, so the list fills in after construction.
            this.BuildListAsync(this.ModelBuilder);
        }

        /// <summary>
        /// Model builder method for building carriage type model.
        /// </summary>
        /// <param name="entity">Entity to be used as base to build list item model.</param>
        /// <returns></returns>
        public override CarriageTypeModel ModelBuilder(CarriageType entity) => new(entity);

        /// <summary>
        /// Method that proceds to build carriage type add model and open form window.
        /// </summary>
        /// <param name="param">Command binding parameter</param>
        public override void Add(object param)
        {
            // A fresh CarriageType backs the add form; it is stored only when the form saves.
            WindowsManager.OpenWindow(new AddWindow(new CarriageTypeAdd(this, new CarriageTypeModel(new CarriageType())), false), "CarriageTypes.CarriageTypeAdd.Title.Label");
        }

        /// <summary>
        /// Method that proceds to build carriage type edit model and open form window.
        /// </summary>
        /// <param name="model">CarriageType editable list model</param>
        public override void Edit(CarriageTypeModel model)
        {
            // The record is reloaded by Id inside the edit form.
            WindowsManager.OpenWindow(new EditWindow(new CarriageTypeEdit(this, model.Entity.Id), false), "CarriageTypes.CarriageTypeEdit.Title.Label");
        }

        /// <summary>
        /// Method that proceds to build carriage type edit model and open view window.
        /// </summary>
        /// <param name="model">CarriageType model</param>
        public override void View(CarriageTypeModel model)
        {
            // View reuses the edit control, hosted in a ViewWindow instead of an EditWindow.
            WindowsManager.OpenWindow(new ViewWindow(new CarriageTypeEdit(this, model.Entity.Id), false), "CarriageTypes.CarriageTypeView.Title.Label");
        }

        /// <summary>
        /// Method that proceds to open carriage type delete form controller.
        /// </summary>
        /// <param name="model">CarriageType model</param>
        public override void Delete(CarriageTypeModel model)
        {
            // The delete view model gets this list so that it can refresh it after deleting.
            this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new CarriageTypeDeleteViewModel(this, model) }), string.Empty);
        }

        /// <summary>
        /// Method that proceds to open carriage types editable list and open window using edited filter view model.
        /// </summary>
        /// <param name="param">Command binding parameter</param>
        public override void UndockEditableList(object param)
        {
            // The base call runs first, before the separate list window is opened.
            base.UndockEditableList(param);

            // The undocked window holds its own list instance.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CarriageTypesEditableList()))
            {
                // Manual size-to-content keeps the maximised state from being overridden by the
                // content's size.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.CarriageTypes.Text");
        }
    }
}
