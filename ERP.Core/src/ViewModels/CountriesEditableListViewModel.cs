/*
 * Lists countries in a paged, sortable grid and opens the add, edit, delete-confirmation and
 * undocked windows for them. The constructor builds a query over the Countries set, a sorter over
 * five columns and a paginator, then loads the list once. Changing page or sort order reloads it
 * through BuildListAsync, which turns each entity into a CountryModel via ModelBuilder. Each child
 * view model gets this instance so it can call Filter and refresh the grid after a change.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Geographics.Countries;
using ERP.Core.Utils;
using ERP.Core.ViewModels.Countries;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class CountriesEditableListViewModel : BaseEditableListViewModel<CountryModel, Country>
    {
        public CountriesEditableListViewModel(bool shouldPaginate = true): base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<Country>(DbContext.Countries);

            // An always-true condition matches every country, so no row is excluded before the
            // user filters.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The callback lets the filter view model re-run this list's Filter when its criteria
            // change.
            FilterViewModel = new CountriesFilterViewModel(() => Filter());

            var sortableFields = new List<SortableField<Country>>()
            {
                new SortableField<Country>(entity => entity.Code),
                new SortableField<Country>(entity => entity.Name, direction: SortDirection.AscendingSort),
                new SortableField<Country>(entity => entity.IsoCode),
                new SortableField<Country>(entity => entity.PhonePrefix),
                new SortableField<Country>(entity => entity.DeliveryDelay)
            };
            Sorter<Country> sorter = new Sorter<Country>(sortableFields);

            Paginator = new Paginator<Country>(queryBuilder, 15, 7, sorter);

            // Fills the grid as soon as the view model is constructed.
            BuildListAsync(ModelBuilder);
        }

        #region Methods

        public override CountryModel ModelBuilder(Country entity) => new CountryModel(entity);

        public override void Add(object param)
        {
            // A new, unsaved Country is wrapped in a model; passing this lets the add view refresh
            // the grid after a save.
            WindowsManager.OpenWindow(new AddWindow(new CountryAdd(this, new CountryModel(new Country()))), "Countries.CountryAdd.Title.Label");
        }

        public override void Edit(CountryModel model)
        {
            // Only the id is passed, so the edit view model reloads the country from the database
            // instead of editing the grid's model.
            WindowsManager.OpenWindow(new EditWindow(new CountryEdit(this, model.Entity.Id)), "Countries.CountryEdit.Title.Label");
        }

        public override void Delete(CountryModel model)
        {
            var countryDeleteViewModel = new CountryDeleteViewModel(this, model);
            // The confirmation dialog is bound to the delete view model, whose Delete removes the
            // country and refilters this list.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
            {
                DataContext = countryDeleteViewModel,
            }));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // Opens a new CountriesEditableList control in a maximized child window; SizeToContent
            // is set to Manual so the maximized size holds.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CountriesEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            }, "Views.MainWindow.Menu.Items.Countries.Text");
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Country> sortableField)
        {
            // Updates the column directions before the reload so the new order is applied to the
            // query.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);

            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
