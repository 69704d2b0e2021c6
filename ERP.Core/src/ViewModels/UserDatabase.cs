/*
 * View model that pairs an authentication database with a user id and company name, and exposes a
 * command that opens a maximized child window for building that user's permissions on that
 * database. The command acts on the object passed as its parameter rather than on the instance
 * that owns it.
 */
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SensibleUserMenuItems;
using ERP.Database.Authentication;
using ERP.Domain;
using Child = ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child;

namespace ERP.Core.ViewModels
{
    public class UserDatabase : BaseViewModel
    {
        private DelegateCommand _openPermissionSetterCommand;
        /// <summary>
        /// The command is created on first access and then reused; its parameter must be a
        /// UserDatabase or the cast throws.
        /// </summary>
        public DelegateCommand OpenPermissionSetterCommand => _openPermissionSetterCommand ?? (_openPermissionSetterCommand = new DelegateCommand(param => OpenPermissionSetter((UserDatabase) param)));

        
        public ERP.Database.Authentication.Database Database { get; set; }

        public int UserId { get; set; }
        public string CompanyName { get; set; }


        public UserDatabase() : base(true)
        {
        }
        private void OpenPermissionSetter(UserDatabase userDatabase)
        {
            // Both ids come from the parameter's Database and UserId, so Database must be set
            // before the command runs.
            var itemsBuilder = new SensibleUserMenuItemsBuilder(userDatabase.Database.Id, userDatabase.UserId);
            var child = new Child(itemsBuilder)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Default.Actions.BuildPermissions.Text");
        }

    }
}
