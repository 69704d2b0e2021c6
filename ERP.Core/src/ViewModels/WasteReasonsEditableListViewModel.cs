using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.WasteReasons;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Editable list of waste reasons, sorted by description by default, 15 records per page.
    /// </summary>
    public class WasteReasonsEditableListViewModel : BaseEditableListViewModel<WasteReasonModel, WasteReason>
    {
        #region CONSTRUCTOR
        /// <summary>
        ///     Método de construção da classe WasteReasonsEditableListViewModel
        /// </summary>
        /// <param name="shouldPaginate">
        ///     true - Paginar a lista; 
        ///     false - Carregar a lista toda de uma vez
        /// </param>
        public WasteReasonsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new WasteReasonsFilterViewModel(() =>
            {
                Filter();
            });
            // No include properties are given, so navigation properties are not loaded eagerly.
            IQueryBuilder<WasteReason> builder = new QueryBuilder<WasteReason>(DbContext.WasteReasons);

            // The filter's own expressions do the narrowing; this default keeps every row.
            builder.DefaultWhereExpressions.Add(entity => true);

            // Description starts ascending; Code and ExternalCode start unsorted until the user
            // picks them.
            List<SortableField<WasteReason>> sortableFields = new List<SortableField<WasteReason>>
            {
                new SortableField<WasteReason>(entity => entity.Description, (int)SortDirection.Asc),
                new SortableField<WasteReason>(entity => entity.Code, (int)SortDirection.None),
                new SortableField<WasteReason>(entity => entity.ExternalCode, (int)SortDirection.None)
            };

            var sorter = new Sorter<WasteReason>(sortableFields);

            // Same paging setup as the other editable lists: 15 records per page, with 7 also
            // passed to the paginator.
            Paginator = new Paginator<WasteReason>(builder, 15, 7, sorter);

            // The first load is started from the constructor and not awaited.
            BuildListAsync(ModelBuilder);
        }
        #endregion CONSTRUCTOR

        #region METHODS

        #region CRUD


        /// <summary>
        ///     Realização da passagem da entidade para modelo
        /// </summary>
        /// <param name="entity"></param>
        public override WasteReasonModel ModelBuilder(WasteReason entity)
        {
            return new WasteReasonModel(entity);
        }


        /// <summary>
        ///     Abrir a janela para fazer uma nova inserção
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // A new reason starts from an empty entity; the add view model then sets its Type.
            WindowsManager.OpenWindow(new AddWindow(new WasteReasonAdd(this, new WasteReasonModel(new WasteReason()))), "WasteReasons.WasteReasonAdd.Title.Label");
        }

        /// <summary>
        ///     Abrir a janela para fazer a edição
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(WasteReasonModel model)
        {
            // Only the id is passed, so editing happens on a freshly loaded copy.
            WindowsManager.OpenWindow(new EditWindow(new WasteReasonEdit(this, model.Entity.Id)), "WasteReasons.WasteReasonEdit.Title.Label");
        }

        /// <summary>
        ///     Abrir a janela para fazer a remoção
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(WasteReasonModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new WasteReasonDeleteViewModel(this, model) }), string.Empty);
        }

        #endregion CRUD

        /// <summary>
        ///     Método de abrir a janela de forma a poder ser removida da janela principal
        /// </summary>
        /// <param name="param"></param>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new WasteReasonsEditableList()))
                {
                    WindowState = System.Windows.WindowState.Maximized,
                    SizeToContent = System.Windows.SizeToContent.Manual
                }, "Views.MainWindow.Menu.Items.WasteReasons.Text");
        }
        #endregion METHODS
    }
}
