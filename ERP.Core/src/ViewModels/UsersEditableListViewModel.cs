/*
 * Drives the paged, editable list of users. The constructor wires a filter view model whose
 * callback re-runs Filter. It builds a query over the users set, sorted by username ascending and
 * role name descending, and attaches a custom export view model to the same paginator. Only after
 * that does it load the list. Add, edit and delete open windows or a confirmation dialog that are
 * handed this list. Undocking shows the list in a separate maximized window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Users;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
public class UsersEditableListViewModel : BaseEditableListViewModel<UserModel, User>
{
    public UsersEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
    {
        // The callback lets the filter panel re-run Filter on this list whenever it asks.
        FilterViewModel = new UsersFilterViewModel(() => Filter());

        // Criar o QueryBuilder
        var queryBuilder = new QueryBuilder<User>(DbSet, null, null, null, null);

        // Criar e adicionar os campos ordenáveis à lista
        var sortableFields = new List<SortableField<User>>
        {
            new SortableField<User>(entity => entity.Username, SortDirection.Ascending),
            new SortableField<User>(entity => entity.Role.Name, SortDirection.Descending)
        };

        // Criar o sorter
        var sorter = new Sorter<User>(sortableFields);

        // Criar o paginator
        Paginator = new ERP.Domain.Components.Paginator.Paginator<User>(queryBuilder, 15, 7, sorter);

        // Export receives the list's own paginator object, so it is built on the same query and
        // sorter as the list.
        DynaExportViewModel = new UsersExportViewModel(Paginator as ERP.Domain.Components.Paginator.Paginator<User>, true); // CUSTOM EXPORT VIEW MODEL
        // Runs last, once the paginator it builds from has been set.
        BuildListAsync(ModelBuilder);
    }

    public override UserModel ModelBuilder(User entity)
    {
        return new UserModel(entity);
    }

    #region Command Methods

    public override void Add(object param)
    {
        // A new, empty User is wrapped in a model and passed with this list to the add screen.
        WindowsManager.OpenWindow(new AddWindow(new UserAdd(this, new UserModel(new User())), false), "Users.UserAdd.Title.Label");
    }

    public override void Edit(UserModel model)
    {
        // With no user selected, nothing opens.
        if (model == null)
            return;

        // The user model itself, not an id, is handed to the edit screen together with this list.
        WindowsManager.OpenWindow(new EditWindow(new UserEdit(this, model, true), false), "Users.UserEdit.Title.Label");
    }

    public override void Delete(UserModel model)
    {
        // Deletion goes through a confirmation dialog whose view model holds this list and the
        // chosen user.
        var dialogContent = new ConfirmDeletionDialog
        {
            DataContext = new UserDeleteViewModel(this, model)
        };

        // The dialog content is wrapped in a content presenter template before being shown.
        ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(dialogContent));
    }

    public override void UndockEditableList(object param)
    {
        // Base handling runs first, then a new child window hosts a fresh UsersEditableList view.
        base.UndockEditableList(param);
        var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new UsersEditableList()))
        {
            // The undocked list opens maximized and is not sized to its content.
            WindowState = WindowState.Maximized,
            SizeToContent = SizeToContent.Manual
        };
        WindowsManager.OpenWindow(child, 
            "Views.MainWindow.Menu.Items.Users.Text");
    }
    #endregion
}
}
