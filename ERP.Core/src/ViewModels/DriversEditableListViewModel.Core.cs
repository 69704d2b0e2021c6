/*
 * Builds the editable driver list entirely in its constructor. It creates a filter view model that
 * calls back into Filter and a query builder over DbContext.Drivers with "City" as an include. It
 * also creates a paginator with eight sortable columns and an export view model that shares that
 * paginator, then loads once by calling Filter. Add and Edit open 900 by 500 windows whose
 * DriverAdd or DriverEdit control receives this list. UndockEditableList opens a maximized child
 * window with a fresh DriversEditableList control.
 */
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using ERP.Core.Models;
using ERP.Core.ViewModels.Drivers;
using ERP.Core.UserControls.Drivers;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents DriversEditableListViewModel
    /// </summary>
    public class DriversEditableListViewModel : BaseEditableListViewModel<DriverModel, Driver>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DriversEditableListViewModel" /> class
        /// </summary>
        /// <param name="shouldPaginate">if set to <c>true</c> [should paginate].</param>
        public DriversEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Assigned before the Filter call at the end of the constructor, which depends on this
            // filter view model existing.
            FilterViewModel = new DriversFilterViewModel(() => Filter());
            
            //If you want to preinclude something from the base entity, you have to declare it below
            List<string> driverVirtualIncludes = new List<string>
            {
                "City"
            };

            // The include names are strings naming Driver navigation properties; "City" pairs with
            // the City.Name sort column.
            IQueryBuilder<Driver> driverQueryBuilder = new QueryBuilder<Driver>(DbContext.Drivers, includes: driverVirtualIncludes);
            // The always-true predicate adds a default condition that excludes no driver.
            driverQueryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only the sorter is named, so the paginator's other optional arguments keep their
            // defaults; the eight fields are listed in column order.
            Paginator = new Paginator<Driver>(driverQueryBuilder, sorter: new Sorter<Driver>(new List<SortableField<Driver>>
                {
                    new SortableField<Driver>(entity => entity.Code),
                    new SortableField<Driver>(entity => entity.Name1),
                    new SortableField<Driver>(entity => entity.PhoneNumber),
                    new SortableField<Driver>(entity => entity.Address),
                    new SortableField<Driver>(entity => entity.Cap),
                    new SortableField<Driver>(entity => entity.City.Name),
                    new SortableField<Driver>(entity => entity.FiscalCode),
                    new SortableField<Driver>(entity => entity.VatNumber)
                }
            ));
           
            // The cast yields the same Paginator<Driver> just assigned, so export and list share
            // one paginator instance.
            DynaExportViewModel = new ERP.Core.ViewModels.Drivers.DriversExportViewModel((object)Paginator as Paginator<Driver>);

            // Runs last, once paginator and export view model exist, so the initial load uses the
            // configured query.
            Filter(); //load all
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a model instance
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <returns>driver model instance</returns>
        public override DriverModel ModelBuilder(Driver entity)
        {
            return new DriverModel(entity);
        }
        

        /// <summary>
        /// Adds a DriverModel
        /// </summary>
        /// <param name="param">Input parameter</param>
        public override void Add(object param)
        {
            // A new DriverModel over an empty Driver is passed with this list. The window size is
            // fixed at 900 by 500 because SizeToContent is Manual.
            WindowsManager.OpenWindow(new AddWindow(new DriverAdd(this, new DriverModel(new Driver())))
            {
                SizeToContent = System.Windows.SizeToContent.Manual,
                Width = 900d,
                Height = 500d,
            }, "Drivers.DriverAdd.Title.Label");
        }

        /// <summary>
        /// Edits a DriverModel
        /// </summary>
        /// <param name="model">The model to edit</param>
        public override void Edit(DriverModel model)
        {
            // Only the entity id is passed, so DriverEdit works from the id rather than from the
            // list's model instance.
            WindowsManager.OpenWindow(new EditWindow(new DriverEdit(this, model.Entity.Id))
            {
                SizeToContent = System.Windows.SizeToContent.Manual,
                Width = 900d,
                Height = 500d,
            }, "Drivers.DriverEdit.Title.Label");
        }

        public override void UndockEditableList(object param)
        {
            // The base handling runs first; a new DriversEditableList control is then wrapped in a
            // content presenter inside a maximized child window.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new DriversEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            }, "Views.MainWindow.Menu.Items.Drivers.Text");
        }

        /// <summary>
        /// Deletes a DriverModel
        /// </summary>
        /// <param name="model">The model to delete</param>
        public override void Delete(DriverModel model)
        {

        }

        #endregion
    }
}
