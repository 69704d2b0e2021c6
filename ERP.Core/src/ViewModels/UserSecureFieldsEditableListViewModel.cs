using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.UserSecureFields;
using ERP.Core.ViewModels.UserSecureFields;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Editable list of user access to secure fields: builds the query, sorter and paginator once
    /// in the constructor and reloads the list after every filter, sort or page change.
    /// </summary>
    public class UserSecureFieldsEditableListViewModel : BaseEditableListViewModel<UserSecureFieldModel, UserSecureField>
    {
        /// <summary>
        ///     Método de construção da classe UserSecureFieldsEditableListViewModel
        /// </summary>
        /// <param name="shouldPaginate">
        ///     true - Paginar a lista;
        ///     false - Carregar a lista toda de uma vez
        /// </param>
        public UserSecureFieldsEditableListViewModel(bool isEditable = true) : base(isEditable)
        {
            // The filter callback reloads the list through Filter, so every filter change
            // re-queries the paginator built below.
            FilterViewModel = new UserSecureFieldsFilterViewModel(() => { Filter(); });
            // SecureField is included eagerly because both the default sort and the name filter
            // read SecureField.Name.
            List<string> includeProperties = new List<string> { "SecureField" };
            IQueryBuilder<UserSecureField> builder = new QueryBuilder<UserSecureField>(this.DbContext.UserSecureFields, null, null, null, includeProperties);
            // A where clause that is always true keeps every record; real narrowing comes from the
            // filter view model.
            builder.DefaultWhereExpressions.Add(entity => true);
            // Only one sortable column exists, by secure field name, ascending by default.
            List<SortableField<UserSecureField>> sortableFields = new List<SortableField<UserSecureField>>
            {
                new SortableField<UserSecureField>(entity => entity.SecureField.Name, (int)SortDirection.Asc, 0)
            };
            var sorter = new Sorter<UserSecureField>(sortableFields);

            // Pages hold 15 records; the 7 is passed to the paginator alongside the page size.
            Paginator = new Paginator<UserSecureField>(builder, 15, 7, sorter);
            this.CanExportExcelPermission = true;
            // The export view model gets the same paginator, so it works on the same query and
            // sort as the list on screen.
            this.DynaExportViewModel = new UserSecureFieldsExportViewModel(Paginator as Paginator<UserSecureField>);
            // The first load starts from the constructor without being awaited, so the list can
            // still be empty when construction returns.
            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        ///     Realização da passagem da entidade para modelo
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override UserSecureFieldModel ModelBuilder(UserSecureField entity)
        {
            return new UserSecureFieldModel(entity);
        }

        /// <summary>
        ///     Abrir a janela para fazer uma nova inserção
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // New records start with IsVisible set to true before the add window shows them.
            WindowsManager.OpenWindow(new AddWindow(new UserSecureFieldAdd(this, new UserSecureFieldModel(new UserSecureField { IsVisible = true }))), "UserSecureFields.UserSecureFieldAdd.Title.Label");
        }

        /// <summary>
        ///     Abrir a janela para fazer a edição
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(UserSecureFieldModel model)
        {
            // Only the id is passed, so the edit window loads its own copy of the record instead
            // of changing the listed model.
            WindowsManager.OpenWindow(new EditWindow(new UserSecureFieldEdit(this, model.Entity.Id)), "UserSecureFields.UserSecureFieldEdit.Title.Label");
        }

        /// <summary>
        ///     Abrir a janela para fazer a remoção
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(UserSecureFieldModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new UserSecureFieldDeleteViewModel(this, model) }), string.Empty);
        }

        /// <summary>
        ///     Método de abrir a janela de forma a poder ser removida da janela principal
        /// </summary>
        /// <param name="param"></param>
        public override void UndockEditableList(object param)
        {
            // The base call runs before the separate maximised window opens with a fresh list
            // control.
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserSecureFieldsEditableList()))
                {
                    WindowState = System.Windows.WindowState.Maximized,
                    SizeToContent = System.Windows.SizeToContent.Manual
                }, "Views.MainWindow.Menu.Items.UserSecureFields.Text");
        }

        /// <summary>
        ///     Método para a mudança da página
        /// </summary>
        /// <param name="page"></param>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);

        }

        /// <summary>
        ///     Método para a ordenação
        /// </summary>
        /// <param name="sortableField"></param>
        public override void Sort(SortableField<UserSecureField> sortableField)
        {
            // The sorter's direction is updated first, so the reload that follows uses the new
            // order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
