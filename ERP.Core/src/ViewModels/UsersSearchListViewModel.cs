/*
 * Serves a searchable, paged list of users with their roles loaded. CanOpenWindow returns false
 * for every user, so no record window opens from this list. One constructor takes a user id and
 * the other does not; both pass the window on to the base. InitializeViewModel sets up the query,
 * sorter and paginator. ChangePage and Sort then rebuild the list through them.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{

public class UsersSearchListViewModel : BaseSearchListViewModel<UserModel, User>
{
    public UsersSearchListViewModel(int userId, DynaWindow dynaWindow = null)
       : base(userId, dynaWindow, true, null)
    {
    }

    public UsersSearchListViewModel(DynaWindow dynaWindow = null)
       : base(dynaWindow, true, null)
    {
    }

    #region Load

    public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
    {
        //Create the QueryBuilder
        List<string> modelIncludeProperties = new List<string>() { "Role" };
        // Role is included so that each user's role is loaded with it, which the role-name sort
        // field reads.
        var queryBuilder = new QueryBuilder<User>(DbSet, null, null, null, modelIncludeProperties);
        // A condition that every user meets, so the default query keeps all rows.
        queryBuilder.DefaultWhereExpressions.Add(entity => true);

        //Create and add the sortable fields to the list
        List<SortableField<User>> sortableFields = new List<SortableField<User>>
        {
          new SortableField<User>(entity => entity.Username, SortDirection.Ascending),
          new SortableField<User>(entity => entity.Role.Name, SortDirection.Descending)
        };

        //Create the sorter
        var sorter = new Sorter<User>(sortableFields);

        //Create the paginator
        Paginator = new Paginator<User>(queryBuilder, 5, 7, sorter);
    }

    public override UserModel ModelBuilder(User entity)
    {
        return new UserModel(entity);
    }

    #endregion

    #region Command Methods


    public override void ChangePage(Page page)
    {
        // Rebuilds the list for the chosen page with the current sort.
        BuildListAsync(ModelBuilder, page);
    }

    public override void Sort(SortableField<User> sortableField)
    {
        // The clicked field's direction is updated on the shared sorter before the rebuild.
        Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
        // Rebuilt without a page argument, unlike ChangePage.
        BuildListAsync(ModelBuilder);
    }

    public override bool CanOpenWindow(UserModel model)
    {
        // Returns false for any model, including null.
        return false;
    }
    #endregion
}
}
