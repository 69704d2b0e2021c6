/*
 * Lists score types in a paginated, sortable grid and opens the add, edit, delete and undocked
 * windows for them. The constructor wires a filter view model that calls back into Filter and
 * builds an unfiltered query over ScoreTypes. It sorts on code, external code and description, and
 * starts loading the list through ModelBuilder, which wraps each entity in a ScoreTypeModel. The
 * add window gets a model around a new, unsaved entity, while the edit window gets only the
 * entity's Id.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.UserControls;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ScoreTypes;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels
{
    public class ScoreTypesEditableListViewModel : BaseEditableListViewModel<ScoreTypeModel, ScoreType>
    {
        #region Constructors

        public ScoreTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            this.FilterViewModel = new ScoreTypesFilterViewModel(this.Filter);

            var queryBuilder = new QueryBuilder<ScoreType>(
                this.DbContext.ScoreTypes,
                null,
                null,
                null,
                null
            );

            // An always-true default condition, so the base query returns every score type.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<ScoreType>> sortableFields = new List<SortableField<ScoreType>>()
            {
                new SortableField<ScoreType>(entity => entity.Code, 0, 0),
                new SortableField<ScoreType>(entity => entity.ExternalCode, 0, 0),
                new SortableField<ScoreType>(entity => entity.Description, 1, 0),
            };
            var sorter = new Sorter<ScoreType>(sortableFields);

            this.Paginator = new Paginator<ScoreType>(queryBuilder, 15, 7, sorter);

            // Started without awaiting, so the constructor can return before the list is loaded.
            this.BuildListAsync(this.ModelBuilder);
        }

        #endregion

        #region Methods

        public override ScoreTypeModel ModelBuilder(ScoreType entity)
        {
            return new ScoreTypeModel(entity);
        }

        #endregion

        #region Overriden methods

        public override void Add(object param)
        {
            // The new entity is only wrapped in a model here; nothing is stored at this point.
            WindowsManager.OpenWindow(
                new AddWindow(new ScoreTypeAdd(this, new ScoreTypeModel(new Database.ScoreType())), false)
                {
                    MinWidth = 800,
                    MinHeight = 400,
                    
                },
                "ScoreTypes.ScoreTypeAdd.Title.Text");
        }
        public override void Edit(ScoreTypeModel model)
        {
            // Passes only the entity's Id to the edit control, not the list's model instance.
            WindowsManager.OpenWindow(
                new EditWindow(new ScoreTypeEdit(this, model.Entity.Id), false)
                {
                    MinWidth = 800,
                    MinHeight = 400,
                },
                "ScoreTypes.ScoreTypeEdit.Title.Text");
        }
        public override void Delete(ScoreTypeModel model)
        {
            // Deletion goes through a confirmation dialog whose DataContext is a
            // ScoreTypeDeleteViewModel built for this model.
            this.ShowDialog(
                ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
                {
                    DataContext = new ScoreTypeDeleteViewModel(this, model)
                }));
        }

        public override void UndockEditableList(object param)
        {
            // The base undock runs first, then a fresh score type list opens maximized in a child
            // window.
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ScoreTypesEditableList()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                },
                "Views.MainWindow.Menu.Items.ScoreTypes.Text");
        }

        #endregion
    }
}
