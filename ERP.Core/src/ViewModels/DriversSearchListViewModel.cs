/*
 * Backs a search-and-pick list of drivers. InitializeViewModel sets up a filter, a query that
 * loads each driver with its City, a single name sort and a paginator. Sort and BuildListAsync
 * rebuild the page from that paginator. Open and Add launch driver edit or add windows with no
 * source list. After an add, AfterAdd is raised and the new driver is selected. On each validation
 * tick, the view command's executability is refreshed.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Drivers;
using ERP.Core.UserControls.Geographics;
using ERP.Database;
using System.Collections.Generic;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Components.Paginator;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class DriversSearchListViewModel : BaseSearchListViewModel<DriverModel, Driver>
    {
        /// <summary>
        /// The single menu entry is the full type name of the drivers editable list control, given
        /// as a string.
        /// </summary>
        public override List<string> MenuItems => new List<string>() { "ERP.Core.UserControls.Drivers.DriversEditableList" };

        public DriversSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public DriversSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter view model calls Filter whenever its criteria change.
            FilterViewModel = new DriversFilterViewModel(() => Filter());

            string[] includeProperties = new string[1] { "City" };

            var queryBuilder = new QueryBuilder<Driver>(DbContext.Drivers, includes: new System.Collections.Generic.List<string>(includeProperties));
            // The always-true predicate leaves the default query unrestricted.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Name1 is the only sortable column.
            var sortableFields = new List<SortableField<Driver>>()
            {
                new SortableField<Driver>(entity => entity.Name1, 1)
            };

            var sorter = new Sorter<Driver>(sortableFields);

            Paginator = new Paginator<Driver>(queryBuilder, 5, 7, sorter);
        }

        public override DriverModel ModelBuilder(Driver entity) => new DriverModel(entity);

        /// <summary>
        /// The search list control uses this view model as its DataContext.
        /// </summary>
        public override SearchListWindow GetSearchListWindow() => new SearchListWindow(new DriversSearchList() { DataContext = this });

        private bool disposedValue;

        /// <summary>
        /// Only sets the flag; no resources of its own are released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override void Sort(SortableField<Driver> sortableField)
        {
            // The sorter's direction is updated before the rebuild, so the new order is applied to
            // the list that BuildListAsync produces.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            base.BuildListAsync(ModelBuilder);
        }

        public override void Open(DriverModel model, bool canEdit)
        {
            // A null source list means saving from this window refreshes no list. The same
            // DriverEdit control is used for both editing and read-only viewing.
            var driverEdit = new DriverEdit(null, model.Entity.Id);
            UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null;
            // canEdit decides the host: an editable window or a view-only window.
            if (canEdit)
            {
                dynaWindow = new EditWindow(driverEdit);
            }
            else
            {
                dynaWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.ViewWindow(driverEdit);
            }

            WindowsManager.OpenWindow(dynaWindow, "Drivers.DriverEdit.Title.Label");
        }

        public override void Add()
        {
            var driverModel = new DriverModel(new Driver());
            var driverAdd = new DriverAdd(null, driverModel);
            var driverAddWindow = new AddWindow(driverAdd);

            // The callback passed to OpenWindow reports the driver's Id through AfterAdd and
            // selects that driver in this list.
            WindowsManager.OpenWindow(driverAddWindow, "Drivers.DriverAdd.Title.Label", () => { AfterAdd?.Invoke(driverModel.Entity.Id); SetSelectedModel(driverModel.Entity.Id); });
        }

        public override Task OnValidationTickElapsed()
        {
            // Re-checks whether ViewCommand can run on each tick, so its enabled state follows the
            // current selection and validation before the base handling runs.
            ViewCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
    }
}
