/*
 * Lists currencies in a paged, sortable grid and routes add, edit, delete and undock actions to
 * their windows or dialogs. The constructor wires the filter view model to call Filter, builds a
 * query over DbContext.Currencies, attaches a sorter on code, description and default flag, and
 * hands both to a paginator before starting the list build through ModelBuilder. Add opens a
 * window over a new Currency, while Edit passes only the selected entity's Id. Delete opens a
 * confirmation dialog instead of deleting directly.
 */
#region

using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Currencies;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;

#endregion

namespace ERP.Core.ViewModels
{
    public class CurrenciesEditableListViewModel : BaseEditableListViewModel<CurrencyModel, Currency>
    {
        #region Constructors

        public CurrenciesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Any change reported by the filter view model calls Filter on this list.
            FilterViewModel = new CurrenciesFilterViewModel(() => { Filter(); }
            );

            IQueryBuilder<Currency> queryBuilder = new QueryBuilder<Currency>(DbContext.Currencies);

            // An always-true predicate, so no currency is excluded by default.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            Sorter<Currency> sorter = new Sorter<Currency>(new List<SortableField<Currency>> {
                new SortableField<Currency>(entity => entity.Code),
                new SortableField<Currency>(entity => entity.Description),
                new SortableField<Currency>(entity => entity.IsDefault)
            });

            Paginator = new Paginator<Currency>(queryBuilder, 15, 7, sorter);

            // Runs only after Paginator is assigned; the returned task is not awaited, so the
            // constructor can return before the list finishes building.
            BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Override Methods

        public override CurrencyModel ModelBuilder(Currency entity)
        {
            return new CurrencyModel(entity);
        }

        public override void Add(object param)
        {
            // The add screen edits a brand-new Currency wrapped in a model, not a row from the
            // grid.
            AddWindow addWindow = new AddWindow(new CurrencyAdd(this, new CurrencyModel(new Currency())), false)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(addWindow, "Currencies.CurrencyAdd.Title.Label");
        }

        public override void Edit(CurrencyModel model)
        {
            // Only the entity Id is passed to the edit screen, not the model instance shown in the
            // grid.
            EditWindow editWindow = new EditWindow(new CurrencyEdit(this, model.Entity.Id), false)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(editWindow, "Currencies.CurrencyEdit.Title.Label");
        }

        public override void Delete(CurrencyModel model)
        {
            // Nothing is deleted here; the confirmation dialog gets a CurrencyDeleteViewModel for
            // this model as its data context and an empty title.
            ShowDialog(
                ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new ConfirmDeletionDialog()
                        {
                            DataContext = new CurrencyDeleteViewModel(this, model)
                        }
                    ),
                string.Empty
            );
        }

        public override void UndockEditableList(object param)
        {
            // The base undock logic runs first, then a maximized child window hosting a new
            // CurrenciesEditableList opens.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                    new Child(
                        ContentPresenterTemplate.BuildContentPresenterTemplate(
                            new CurrenciesEditableList()
                        )
                    )
                    {
                        WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual
                    },
                    "Views.MainWindow.Menu.Items.Currencies.Text"
                );
        }

        #endregion
    }
}
