/*
 * Builds and drives the paginated, sortable list of monthly values and opens the add, edit, delete
 * and undocked windows for it. The constructor wires a filter view model whose callback re-runs
 * Filter, a query builder over MonthlyValues that eagerly loads each row's product and product
 * group, a sorter and a paginator, then runs the first Filter. Add, Edit and Delete pass this list
 * into the child view models so they can re-filter it after a change.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.MonthlyValues;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe responsável por implementar o ViewModel da coleção de elementos de MonthlyValue.
    /// </summary>
    public class MonthlyValuesEditableListViewModel : BaseEditableListViewModel<MonthlyValueModel, MonthlyValue>
    {
        #region Constructors

        /// <summary>
        /// Construtor padrão desta classe.
        /// </summary>
        public MonthlyValuesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The callback lets the filter panel trigger a reload of this list whenever it calls
            // it.
            FilterViewModel = new MonthlyValuesFilterViewModel(() => Filter());

            // Builds the include path Product.ProductGroup, so each row's product and that
            // product's group are loaded with the query.
            var includes = new List<string> { $"{nameof(MonthlyValue.Product)}.{nameof(MonthlyValue.Product.ProductGroup)}" };

            IQueryBuilder<MonthlyValue> queryBuilder = new QueryBuilder<MonthlyValue>(DbContext.MonthlyValues, includes: includes);

            // The default condition is true for every row, so on its own it filters nothing out.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var fields = new List<SortableField<MonthlyValue>>
            {
                new SortableField<MonthlyValue>(entity => entity.Product.Code, 1, 0),
                new SortableField<MonthlyValue>(entity => entity.Product.Description1, 0, 0),
                new SortableField<MonthlyValue>(entity => entity.Year, 1, 1),
                new SortableField<MonthlyValue>(entity => entity.Month, 1, 2),
                new SortableField<MonthlyValue>(entity => entity.Quantity, 0, 0),
                new SortableField<MonthlyValue>(entity => entity.Value, 0, 0),
            };

            ISorter<MonthlyValue> sorter = new Sorter<MonthlyValue>(fields);

            // Pages hold 15 rows, ordered through the sorter built above.
            Paginator = new Paginator<MonthlyValue>(queryBuilder, pageSize: 15, sorter: sorter);

            // Loads the first page as soon as the list is constructed.
            Filter();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Método responsável por construir um objeto da classe Model
        /// </summary>
        /// <returns>Objeto da classe Model</returns>
        public override MonthlyValueModel ModelBuilder(MonthlyValue entity)
        {
            return new MonthlyValueModel(entity);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // After the base undock handling, hosts a fresh MonthlyValuesEditableList control in a
            // maximized child window with manual sizing.
            var window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new MonthlyValuesEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.MonthlyValues.Text");
        }

        /// <summary>
        /// Adiciona uma entidade ao banco de dados;
        /// </summary>
        /// <param name="param">Parâmetro inerente a esse método</param>
        public override void Add(object param)
        {
            // Each add starts from a brand-new MonthlyValue entity wrapped in a model, and passes
            // this list so the add form can refresh it after saving.
            WindowsManager.OpenWindow(new AddWindow(new MonthlyValueAdd(this, new MonthlyValueModel(new MonthlyValue()))), "MonthlyValues.MonthlyValueAdd.Title.Label");
        }

        /// <summary>
        /// Edita o item selecionado
        /// </summary>
        /// <param name="model">Modelo do valor mensal a ser editado</param>
        public override void Edit(MonthlyValueModel model)
        {
            // Reads the cutoff from the DepositInformations.LastProductsValues setting;
            // Convert.ToDateTime throws if the value cannot be parsed as a date.
            var maximumEditableYearMonthDate = Convert.ToDateTime(AppSettings.GetValue("DepositInformations.LastProductsValues"));
            var yearMonthDate = new DateTime(model.Entity.Year, model.Entity.Month, 1);

            // Both sides are reduced to the first day of their month, so only year and month are
            // compared. Example: with the cutoff in month 5 of a year, a record for month 5 or
            // later of that year opens the edit window, while a record for month 4 does nothing
            // and shows no message.
            if (yearMonthDate >= new DateTime(maximumEditableYearMonthDate.Year, maximumEditableYearMonthDate.Month, 1))
            {
                WindowsManager.OpenWindow(new EditWindow(new MonthlyValueEdit(this, model.Entity.Id)), "MonthlyValues.MonthlyValueEdit.Title.Label");
            }
        }

        /// <summary>
        /// Deleta um item selecionado
        /// </summary>
        /// <param name="model">Modelo a ser deletado</param>
        public override void Delete(MonthlyValueModel model)
        {
            // Opens a confirmation dialog whose delete view model refreshes this list after
            // deleting; the dialog title is empty.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new MonthlyValueDeleteViewModel(this, model)
            }), string.Empty);
        }
        #endregion
    }
}
