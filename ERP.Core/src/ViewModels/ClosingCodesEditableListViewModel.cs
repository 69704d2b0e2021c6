/*
 * Shows the paged list of closing codes and opens the windows and dialogs that add, edit, delete
 * or undock them. The constructor builds a query over the closing codes table that includes each
 * code's result combo box item, a sorter over description, code and result id, and a paginator,
 * then loads the first list. Add hands a new empty entity to the add view, while Edit passes only
 * the id so the edit view loads its own copy.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ClosingCodes;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using System.Windows;
using System.Windows.Controls;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;

namespace ERP.Core.ViewModels
{
    public class ClosingCodesEditableListViewModel : BaseEditableListViewModel<ClosingCodeModel, ERP.Database.ClosingCode>
    {
        public ClosingCodesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Changes in the filter view model rerun Filter through this callback.
            FilterViewModel = new ClosingCodesFilterViewModel(() => { Filter(); });

            var includes = new List<string>() { nameof(ClosingCode.ResultIdComboBoxItem) };

            IQueryBuilder<ClosingCode> queryBuilder = new QueryBuilder<ClosingCode>(
                DbContext.ClosingCodes,
                null,
                null,
                null,
                includes);

            // This default condition matches every closing code, so without other filters the
            // whole table is listed.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            ISorter<Database.ClosingCode> sorter = new Sorter<ClosingCode>(new List<SortableField<Database.ClosingCode>>()
            {
                new SortableField<Database.ClosingCode>(entity => entity.Description, 1),
                new SortableField<Database.ClosingCode>(entity => entity.Code, 0),
                new SortableField<Database.ClosingCode>(entity => entity.ResultId, 0),
            });

            Paginator = new Paginator<ClosingCode>(queryBuilder, 15, 7, sorter);
            // The first list is loaded as soon as the view model is built.
            BuildListAsync(ModelBuilder);
        }

        public override ClosingCodeModel ModelBuilder(Database.ClosingCode entity)
        {
            return new ClosingCodeModel(entity);
        }
        public override void Add(object param)
        {
            var addContent = new ClosingCodeAdd(this, new ClosingCodeModel(new Database.ClosingCode()));
            var addWindow = new AddWindow(addContent);
            WindowsManager.OpenWindow(addWindow, "ClosingCodes.ClosingCodeAdd.Title.Label");
        }

        public override void Edit(ClosingCodeModel model)
        {
            var editContent = new ClosingCodeEdit(this, model.Entity.Id);
            var editWindow = new EditWindow(editContent);
            WindowsManager.OpenWindow(editWindow, "ClosingCodes.ClosingCodeEdit.Title.Label");
        }

        public override void Delete(ClosingCodeModel model)
        {
            // Deletion is left to ClosingCodeDeleteViewModel, set as the confirmation dialog's
            // data context, which also refreshes this list afterwards.
            var userControl = new ConfirmDeletionDialog { DataContext = new ClosingCodeDeleteViewModel(this, model) };
            var dialog = ContentPresenterTemplate.BuildContentPresenterTemplate(userControl);
            ShowDialog(dialog);
        }

        #region undock
        public override void UndockEditableList(object param)
        {
            // After the base undock logic runs, a new list control opens in its own maximized
            // window whose size does not follow its content.
            base.UndockEditableList(param);

            var userControl = ContentPresenterTemplate.BuildContentPresenterTemplate(new ClosingCodesEditableList());

            var child = new Child(userControl)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.ClosingCodes.Text");
        }
        #endregion undock
    }
}
