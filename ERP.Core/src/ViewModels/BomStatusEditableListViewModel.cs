using System.Collections.Generic;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Representa uma ViewModel para trabalhar listas editáveis de estados BOM.
    /// Implementa as propriedades e métodos da interface <see cref="IEditableListViewModel{TModel, TEntity}"/>.
    /// </summary>
    public class BomStatusEditableListViewModel : BaseEditableListViewModel<BomStatusModel, BomStatus>
    {
        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="BomStatusEditableListViewModel"/>.
        /// </summary>
        /// <param name="shouldPaginate">
        /// Um valor que determina se os resultados da lista devem ser ou não paginados na base de dados
        /// </param>
        public BomStatusEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Initialize with a New Instance of the Filter VM, type must match BomStatusEditableListViewModel
            this.FilterViewModel = new BomStatusFilterViewModel(() => this.Filter());

            // Null arguments leave the query without extra filter expressions beyond the default
            // where clause below.
            var query = new QueryBuilder<BomStatus>(
                DbContext.BomStatus,
                null,
                null,
                null);

            // An always-true default clause, so every status is listed, including any flagged as
            // deleted.
            query.DefaultWhereExpressions.Add(entity => true);

            // Only Description is built with 1 as its second argument, unlike the other fields,
            // which selects it as the initial sort column.
            var sortableFields = new List<SortableField<BomStatus>>()
            {
                new SortableField<BomStatus>(entity => entity.Code, 0, 0),
                new SortableField<BomStatus>(entity => entity.Description, 1, 0),
                new SortableField<BomStatus>(entity => entity.IsDefault, 0, 0),
                new SortableField<BomStatus>(entity => entity.CanOpenEstimate, 0, 0),
                new SortableField<BomStatus>(entity => entity.CanCreateQuote, 0, 0),
                new SortableField<BomStatus>(entity => entity.CanCreateProductionOrder, 0, 0),
                new SortableField<BomStatus>(entity => entity.IsPreProduction, 0, 0),
                new SortableField<BomStatus>(entity => entity.AvailableInPrototypes, 0, 0),
            };

            var sorter = new Sorter<BomStatus>(sortableFields);

            // Pages of 15 rows, with up to 7 page buttons visible in the paginator.
            this.Paginator = new Paginator<BomStatus>(query, 15, 7, sorter);

            // The returned task is not awaited, so the constructor returns before the first page
            // has loaded.
            this.BuildListAsync(this.ModelBuilder);
        }

        /// <summary>
        /// A rotina do construtor
        /// </summary>
        /// <param name="entity">A entidade do respetivo model / viewmodel</param>
        /// <returns>Retorna o model desta entidade e questão</returns>
        public override BomStatusModel ModelBuilder(BomStatus entity)
        {
            return new BomStatusModel(entity);
        }

        /// <summary>
        /// Abre uma janela para a criação de um novo recurso
        /// </summary>
        /// <param name="param">O parâmetro de entrada (obrigatório para a interface)</param>
        public override void Add(object param)
        {
            // The add dialog gets a fresh, unsaved entity each time, so a cancelled add leaves
            // nothing behind.
            WindowsManager.OpenWindow(new AddWindow(new Core.UserControls.BomStatus.BomStatusAdd(this, new BomStatusModel(new BomStatus())), false), "BomStatus.BomStatusAdd.Title.Label");
        }

        /// <summary>
        /// Abre uma janela para a edição de um recurso existente
        /// </summary>
        /// <param name="model">O modelo a editar</param>
        public override void Edit(BomStatusModel model)
        {
            // Only the id is passed, so the edit dialog reloads the status in its own context
            // instead of sharing the list's instance.
            WindowsManager.OpenWindow(new EditWindow(new Core.UserControls.BomStatus.BomStatusEdit(this, model.Entity.Id), false), "BomStatus.BomStatusEdit.Title.Label");
        }

        /// <summary>
        /// Abre uma janela para a eliminação de um recurso existente
        /// </summary>
        /// <param name="model">O modelo a eliminar</param>
        public override void Delete(BomStatusModel model)
        {
            ShowDialog(Core.UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(
                new Core.UserControls.Dialogs.ConfirmDeletionDialog()
                {
                    DataContext = new BomStatusDeleteViewModel(this, model)
                }), string.Empty);
        }

        /// <summary>
        /// Sobrescreve a função que lida com os eventos do undocking da lista, "afundando-a" (devido ao threading)
        /// </summary>
        /// <param name="param">O parâmetro de entrada, necessário para a sobrescrita</param>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // The base call runs first, then the list reopens in a new maximized child window with
            // manual sizing.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new Core.UserControls.BomStatus.BomStatusEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            }, "Views.MainWindow.Menu.Items.BomStatus.Text");
        }

        /// <summary>
        /// Sobrescreve a função que permite trocar a página da lista
        /// </summary>
        /// <param name="page">A página que se pretende ir buscar</param>
        public override void ChangePage(Page page)
        {
            // Reloads the list for the requested page with the current sort order.
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Sobrescreve a função que permite ordenar a lista
        /// </summary>
        /// <param name="sortableField">O campo que pretende usar para ordenar</param>
        public override void Sort(SortableField<BomStatus> sortableField)
        {
            // The direction is changed first and the list is then rebuilt from the first page,
            // because the sorter change alone does not refresh the rows.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);

            // Need to reload
            this.BuildListAsync(this.ModelBuilder);
        }
    }
}
