using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Users;
using ERP.Core.ViewModels.Base;
using ERP.Database.Authentication;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Users
{
    /// <summary>
    /// Search list for users, as the filters and rules that pick a user open it. A chosen row opens
    /// the user's screen; adding opens the new-user screen.
    /// </summary>
    public class UsersDynaSearchListViewModel : BaseDynaSearchListViewModel<UserDynaSearchItem>
    {
        private UsersDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<UserDynaSearchItem> FilterViewModel =>
            _filterViewModel ?? (_filterViewModel = new UsersDynaSearchFilterViewModel(BuildList));

        public override List<string> MenuItems => new List<string>()
        {
            "ERP.Core.UserControls.Users.UsersEditableList"
        };

        public UsersDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        public UsersDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        /// <summary>
        /// Searches the users of another company database, through that database's search views.
        /// </summary>
        public UsersDynaSearchListViewModel(int id, DynaSearchsDbContext searchDbContext, DynaWindow dynaWindow = null) : base(dynaWindow)
        {
            SearchDbContext = searchDbContext;
            _ = BuildList();
            if (id != 0)
                SetSelectedModel(id);
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new UsersDynaSearchList() { DataContext = this });
        }

        public override void Open(UserDynaSearchItem searchItem, bool canEdit)
        {
            // The context stays open with the screen, which loads the user's role and databases.
            var dbContext = new AuthenticationDatabaseContainer();
            User user = dbContext.Users.First(x => x.Id == searchItem.Id);
            var userControl = new UserEdit(new UsersEditableListViewModel(), new UserModel(user), true);
            DynaWindow window = canEdit ? new EditWindow(userControl, false) : new ViewWindow(userControl, false);
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(window, "Users.UserEdit.Title.Label");
        }

        public override void Add(object param)
        {
            var userModel = new UserModel(new User());
            WindowsManager.OpenWindow(new AddWindow(new UserAdd(new UsersEditableListViewModel(), userModel), false), "Users.UserAdd.Title.Label", () =>
            {
                AfterAdd?.Invoke(userModel.Entity.Id);
                SetSelectedModel(userModel.Entity.Id);
            });
        }
    }
}
