/*
 * Drives the paginated, sortable list of paper types and opens the add, edit, delete and undocked
 * windows for it. The constructor wires a filter view model whose callback runs Filter and builds
 * a query over DbContext.PaperTypes that includes the color combo item. It registers the sortable
 * columns and hands query and sorter to a paginator, which the export view model shares. It then
 * starts loading rows through ModelBuilder.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PaperTypes;
using ERP.Core.ViewModels.PaperTypes;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class PaperTypesEditableListViewModel : BaseEditableListViewModel<PaperTypeModel, PaperType>
    {
        #region Constructors
        public PaperTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new PaperTypesFilterViewModel(() => { Filter(); });

            List<string> entitiesList = new List<string> { "ColorIdComboBoxItem" };
            // ColorIdComboBoxItem is included so each row's color lookup is loaded with the query.
            IQueryBuilder<PaperType> queryBuilder = new QueryBuilder<PaperType>(DbContext.PaperTypes, null, null, null, entitiesList);

            // This default condition excludes no rows.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Columns the user can sort by: code, description, grammage, actual grammage, Sct and
            // color id.
            List<SortableField<PaperType>> sortableFields = new List<SortableField<PaperType>>()
            {
                new SortableField<PaperType>(entity => entity.Code,0,0),
                new SortableField<PaperType>(entity => entity.Description,1,0),
                new SortableField<PaperType>(entity => entity.Grammage,0,0),
                new SortableField<PaperType>(entity => entity.ActualGrammage,0,0),
                new SortableField<PaperType>(entity => entity.Sct,0,0),
                new SortableField<PaperType>(entity => entity.ColorId,0,0)
            };

            Sorter<PaperType> sorter = new Sorter<PaperType>(sortableFields);
            
            Paginator = new Paginator<PaperType>(queryBuilder, 15,7, sorter as ISorter<PaperType>);

            // The export gets the same paginator, so it works from the same query and sorter.
            DynaExportViewModel = new PaperTypesExportViewModel(Paginator as Paginator<PaperType>);

            // ModelBuilder wraps each loaded entity in a PaperTypeModel.
            BuildListAsync(ModelBuilder);
        }
        #endregion Constructors

        #region Methods

        public override PaperTypeModel ModelBuilder(PaperType entity)
        {
            return new PaperTypeModel(entity);
        }


        /// <summary>
        /// Adding starts from a fresh unsaved PaperType; passing this list lets the add form
        /// refresh it after a save.
        /// </summary>
        public override void Add(object param)
        {
            var paperType = new PaperType();
            var paperTypeModel = new PaperTypeModel(paperType);
            var paperTypetypeAdd = new PaperTypeAdd(this, paperTypeModel);
            AddWindow window = new AddWindow(paperTypetypeAdd);
            WindowsManager.OpenWindow(window, "PaperTypes.PaperTypeAdd.Title.Label");
        }

        public override void Edit(PaperTypeModel model)
        {
            // Only the id is passed, so the edit form reloads the paper type with its ranges
            // rather than reusing this row's model.
            var paperTypeEdit = new PaperTypeEdit(this, model.Entity.Id);
            EditWindow window = new EditWindow(paperTypeEdit);
            WindowsManager.OpenWindow(window, "PaperTypes.PaperTypeEdit.Title.Label");
        }

        public override void Delete(PaperTypeModel model)
        {
                // Deletion goes through a confirmation dialog whose view model performs the delete
                // and then refreshes this list.
                ConfirmDeletionDialog confirmDeletionDialog = new ConfirmDeletionDialog();
                PaperTypeDeleteViewModel paperTypeDeleteViewModel = new PaperTypeDeleteViewModel(this, model);
                confirmDeletionDialog.DataContext = paperTypeDeleteViewModel;
                ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(confirmDeletionDialog), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // After the base handling, opens a new maximized window hosting a separate paper type
            // list control.
            base.UndockEditableList(param);

            var entitysEditableList = new PaperTypesEditableList();
            var undockContent = ContentPresenterTemplate.BuildContentPresenterTemplate(entitysEditableList);
            var window = new Child(undockContent) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.PaperTypes.Text");
        }
        #endregion Methods
    }
}
