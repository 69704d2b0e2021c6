/*
 * Backs the add/edit-user window. The constructor seeds a fresh user model with a new salt, an
 * employee profile and the employee radio option. The password commands copy the secure strings
 * from the view's PasswordBox controls into the model. SaveAsync hashes the password and writes
 * the user's authentication record linking it to an employee, sales agent, customer or commercial
 * row, along with the user's company links. It then opens a window to set per-database
 * permissions, refreshes the source list and shows a snackbar. The model state set by the
 * constructor and the commands is what SaveAsync later reads.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Users;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class UserAddViewModel : BaseAddViewModel<UserModel, User>
    {
        Dictionary<int, string> _usersCostsComboItems;
        public Dictionary<int, string> UsersCostsComboItems
        {
            get
            {
                // Built once on first read and cached for the life of the view model. An empty
                // result is cached too, so the query is not run again.
                if (_usersCostsComboItems == null)
                {
                    using (var _comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps only items that are not deleted and belong to the combo box
                        // described as "UsersCosts", keyed by item Id. ToDictionary throws if two
                        // items share an Id.
                        _usersCostsComboItems = _comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts")
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _usersCostsComboItems;
            }
        }

        #region Demanded

        DelegateCommand _passwordCommand;
        public DelegateCommand PasswordCommand
        {
            get
            {
                if (_passwordCommand == null)
                {
                    // The command is created on first access, and the assignment expression
                    // returns that same instance, so later reads reuse it. The bound command
                    // parameter must be the PasswordBox control itself, because SetPassword reads
                    // its SecurePassword.
                    return _passwordCommand = new DelegateCommand
                    (
                        param => SetPassword(param as System.Windows.Controls.PasswordBox),
                        param => CanSet()
                    );
                }
                return _passwordCommand;
            }
        }

        DelegateCommand _confirmPasswordCommand;
        public DelegateCommand ConfirmPasswordCommand
        {
            get
            {
                if (_confirmPasswordCommand == null)
                {
                    // Built the same way as PasswordCommand, but stores into the confirmation
                    // field. Both commands use CanSet, so they are always executable.
                    return _confirmPasswordCommand = new DelegateCommand
                    (
                        param => SetConfirmPassword(param as System.Windows.Controls.PasswordBox),
                        param => CanSet()
                    );
                }
                return _confirmPasswordCommand;
            }
        }
        #endregion

        Dictionary<int, string> _wmsTypesComboItems;
        public enum WMSType { FinishedGood, PaperRoll }
        public Dictionary<int, string> WmsTypesComboItems
        {
            get 
            {
                if (_wmsTypesComboItems == null)
                {
                    _wmsTypesComboItems = new Dictionary<int, string>();
                    // Keys are the enum's integer values, so FinishedGood maps to 0 and PaperRoll
                    // to 1. Labels come from localized resources; only these two entries ever
                    // exist.
                    _wmsTypesComboItems.Add((int)WMSType.FinishedGood, Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_FinishedGood);
                    _wmsTypesComboItems.Add((int)WMSType.PaperRoll, Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_PaperRoll);
                }

                return _wmsTypesComboItems;
            }
        }

        public UserCounterModel userCounterModel { get; set; }

        public UserAddViewModel(IEditableListViewModel<UserModel, User> editableListViewModel, UserModel entityModel) : base(editableListViewModel, entityModel) 
        {
            // A salt is generated once when the view model is created. SaveAsync hashes the
            // password with this same salt, so it must be set before any save.
            Model.Entity.Salt = Domain.Components.Security.Salt(32);
            // A new employee is prefilled with the "+39" phone prefix. For an existing employee,
            // Model.ExistingEmployee tells SaveAsync not to insert this record again.
            Model.Employee = new EmployeeModel(new Employee { PhoneNumber = "+39" });
            // Index 0 selects the employee branch in SaveAsync. The switch there maps 0 to
            // employee, 1 to sales agent, 2 to customer and 3 to commercial.
            Model.RadioButtonSelectedIndex = 0;
            Model.IsEmployeeRadioButtonChecked = true;
            Model.IsEmployeeRadioButtonEnabled = true;
            Model.IsCustomerRadioButtonEnabled = true;
            Model.IsSalesAgentRadioButtonEnabled = true;
            Model.IsCommercialRadioButtonEnabled = true;
        }
        /// <summary>
        /// Cancelling performs no work in this view model; the returned task completes at once.
        /// </summary>
        public override async System.Threading.Tasks.Task CancelAsync()
        {

        }

        /// <summary>
        /// To save all data of a view asynchronously
        /// </summary>
        /// <returns></returns>
        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            try
            {
                // The stored password is the hash of the secure password combined with the salt
                // created in the constructor. This is recomputed on every save, edits included.
                Model.Entity.Password =
                    Domain.Components.Security.Hash(Model.SecurePassword, true, Model.Entity.Salt);
                // The profile picture must be a BitmapSource for this cast to succeed, otherwise
                // an InvalidCastException reaches the catch block below.
                Model.Entity.ProfilePic =
                    Domain.Utilities.Images.Images.ConvertToBase64((System.Windows.Media.Imaging.BitmapSource)Model.ProfilePic);
                // Both counters are reset to zero on every save, not only when a user is created.
                Model.Entity.PasswordChanges = 0;
                Model.Entity.LoginAttempts = 0;

                // Everything below runs against the authentication database. Each SaveChangesAsync
                // call commits on its own, so rows saved before a later exception stay in the
                // database.
                using (var context = DatabaseContextManager.GetAuthentication())
                {
                    // This looks up the link between this user and their profile row. For a new
                    // user it is not used; for an edit, a null result means none of the update
                    // branches run.
                    AuthenticationEntity authenticationEntity = context.AuthenticationEntities.Where(x => x.UserId == Model.Entity.Id).FirstOrDefault();
                    switch (Model.RadioButtonSelectedIndex)
                    {
                        case 0:
                            if (Model.Entity.IsNew)
                            {
                                #region employee
                                // A new employee is inserted and saved first, so that its
                                // generated Id is known before the authentication record refers to
                                // it through TableRecordId.
                                if (!Model.ExistingEmployee)
                                {
                                    context.Employees.Add(Model.Employee.Entity);
                                    await context.SaveChangesAsync();
                                }

                                // DatabaseId is null and the table Id comes from the
                                // authentication context's own table list, because employees live
                                // in this same database. The other three roles instead point into
                                // the selected ERP database. The new User is reached through the
                                // User navigation property, so adding this record also inserts the
                                // user.
                                AuthenticationEntity employeeAuthenticationEntity = new AuthenticationEntity
                                {
                                    User = Model.Entity,
                                    DatabaseId = null,
                                    TableId = context.AuthenticationTables.Where(x => x.Name == "Employees").Select(x => x.Id).First(),
                                    TableRecordId = Model.Employee.Entity.Id
                                };
                                context.AuthenticationEntities.Add(employeeAuthenticationEntity);
                                // Saving here fills in employeeAuthenticationEntity.Id, which the
                                // company links built below need.
                                await context.SaveChangesAsync();

                                // Only the first checked company becomes the default. For example,
                                // if companies A, B and C are listed and only A and C are checked,
                                // A gets IsDefault true and C false. If none are checked, no links
                                // are written.
                                int counter = 0;
                                foreach (var company in Model.AvailableCompanies)
                                {
                                    if (company.IsChecked == true)
                                    {
                                        CompanyAuthenticationEntity companyEmployee = new CompanyAuthenticationEntity
                                        {
                                            AuthenticationEntityId = employeeAuthenticationEntity.Id,
                                            CompanyId = company.Entity.Id,
                                            IsDefault = counter == 0
                                        };
                                        context.CompaniesAuthenticationEntities.Add(companyEmployee);
                                        counter++;
                                    }
                                }
                                await context.SaveChangesAsync();
                                #endregion
                            }
                            else if (authenticationEntity != null)
                            {
                                #region employees update
                                // First throws if the linked employee row no longer exists. The
                                // copied fields are tracked by the context and written by the
                                // SaveChangesAsync at the end of this block.
                                Employee newEmployee = context.Employees.Where(x => x.Id == authenticationEntity.TableRecordId).First();
                                newEmployee.Name = Model.Employee.Entity.Name;
                                newEmployee.Surname = Model.Employee.Entity.Surname;
                                newEmployee.PhoneNumber = Model.Employee.Entity.PhoneNumber;
                                newEmployee.Email = Model.Employee.Entity.Email;
                                newEmployee.MinCostId = Model.Employee.Entity.MinCostId;
                                newEmployee.MaxCostId = Model.Employee.Entity.MaxCostId;
                                newEmployee.SilentCostId = Model.Employee.Entity.SilentCostId;

                                // All existing company links are removed and then rebuilt from the
                                // current checkboxes. Unchecking every company therefore leaves
                                // the user with no company links.
                                context.CompaniesAuthenticationEntities.RemoveRange(context.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntityId == authenticationEntity.Id));

                                int counter = 0;
                                foreach (var company in Model.AvailableCompanies)
                                {
                                    if (company.IsChecked == true)
                                    {
                                        CompanyAuthenticationEntity companyEmployee = new CompanyAuthenticationEntity
                                        {
                                            AuthenticationEntityId = authenticationEntity.Id,
                                            CompanyId = company.Entity.Id,
                                            IsDefault = counter == 0
                                        };
                                        context.CompaniesAuthenticationEntities.Add(companyEmployee);
                                        counter++;
                                    }
                                }
                                await context.SaveChangesAsync();
                                #endregion
                            }
                            break;
                        case 1:
                            if (Model.Entity.IsNew)
                            {
                                #region sales agent
                                AuthenticationEntity salesAgentAuthenticationEntity = new AuthenticationEntity
                                {
                                    User = Model.Entity,
                                    DatabaseId = Model.SelectedDatabase.Id,
                                    TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase)).Tables.Where(x => x.Name == "SalesAgents").Select(x => x.Id).First(),
                                    TableRecordId = Model.SalesAgent.Id
                                };
                                context.AuthenticationEntities.Add(salesAgentAuthenticationEntity);
                                // Saving assigns the record's Id before the company links
                                // reference it; the default-company rule matches the employee
                                // branch.
                                await context.SaveChangesAsync();

                                int counter = 0;
                                foreach (var company in Model.AvailableCompanies)
                                {
                                    if (company.IsChecked == true)
                                    {
                                        CompanyAuthenticationEntity companyEmployee = new CompanyAuthenticationEntity
                                        {
                                            AuthenticationEntityId = salesAgentAuthenticationEntity.Id,
                                            CompanyId = company.Entity.Id,
                                            IsDefault = counter == 0
                                        };
                                        context.CompaniesAuthenticationEntities.Add(companyEmployee);
                                        counter++;
                                    }
                                }
                                await context.SaveChangesAsync();
                                #endregion
                            }
                            else if (authenticationEntity != null)
                            {
                                #region sales agent update
                                // Editing reassigns the database, table and record so the user can
                                // be moved to another sales agent or database. The company links
                                // are then replaced in the same way as for employees.
                                authenticationEntity.DatabaseId = Model.SelectedDatabase.Id;
                                authenticationEntity.TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase)).Tables.Where(x => x.Name == "SalesAgents").Select(x => x.Id).First();
                                authenticationEntity.TableRecordId = Model.SalesAgent.Id;
                                context.CompaniesAuthenticationEntities.RemoveRange(context.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntityId == authenticationEntity.Id));

                                int counter = 0;
                                foreach (var company in Model.AvailableCompanies)
                                {
                                    if (company.IsChecked == true)
                                    {
                                        CompanyAuthenticationEntity companyEmployee = new CompanyAuthenticationEntity
                                        {
                                            AuthenticationEntityId = authenticationEntity.Id,
                                            CompanyId = company.Entity.Id,
                                            IsDefault = counter == 0
                                        };
                                        context.CompaniesAuthenticationEntities.Add(companyEmployee);
                                        counter++;
                                    }
                                }
                                await context.SaveChangesAsync();
                                #endregion
                            }
                            break;
                        case 2:
                            if (Model.Entity.IsNew)
                            {
                                #region customer
                                AuthenticationEntity customerAuthenticationEntity = new AuthenticationEntity
                                {
                                    User = Model.Entity,
                                    DatabaseId = Model.SelectedDatabase.Id,
                                    TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase)).Tables.Where(x => x.Name == "Customers").Select(x => x.Id).First(),
                                    TableRecordId = Model.Customer.Id
                                };
                                context.AuthenticationEntities.Add(customerAuthenticationEntity);
                                await context.SaveChangesAsync();
                                int counter = 0;
                                foreach (var company in Model.AvailableCompanies)
                                {
                                    if (company.IsChecked == true)
                                    {
                                        CompanyAuthenticationEntity companyCustomer = new CompanyAuthenticationEntity
                                        {
                                            AuthenticationEntityId = customerAuthenticationEntity.Id,
                                            CompanyId = company.Entity.Id,
                                            IsDefault = counter == 0
                                        };
                                        context.CompaniesAuthenticationEntities.Add(companyCustomer);
                                        counter++;
                                    }
                                }
                                await context.SaveChangesAsync();
                                #endregion
                            }
                            else if (authenticationEntity != null)
                            {
                                #region customer update
                                authenticationEntity.DatabaseId = Model.SelectedDatabase.Id;
                                // A customer edit rewrites the database, table and record
                                // references, then replaces the company links.
                                authenticationEntity.TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase)).Tables.Where(x => x.Name == "Customers").Select(x => x.Id).First();
                                authenticationEntity.TableRecordId = Model.Customer.Id;
                                context.CompaniesAuthenticationEntities.RemoveRange(context.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntityId == authenticationEntity.Id));
                                int counter = 0;
                                foreach (var company in Model.AvailableCompanies)
                                {
                                    if (company.IsChecked == true)
                                    {
                                        CompanyAuthenticationEntity companyCustomer = new CompanyAuthenticationEntity
                                        {
                                            AuthenticationEntityId = authenticationEntity.Id,
                                            CompanyId = company.Entity.Id,
                                            IsDefault = counter == 0
                                        };
                                        context.CompaniesAuthenticationEntities.Add(companyCustomer);
                                        counter++;
                                    }
                                }
                                await context.SaveChangesAsync();
                                #endregion
                            }
                            break;
                        case 3:
                            if (Model.Entity.IsNew)
                            {
                                #region commercial
                                AuthenticationEntity commercialAuthenticationEntity = new AuthenticationEntity
                                {
                                    User = Model.Entity,
                                    DatabaseId = Model.SelectedDatabase.Id,
                                    TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase)).Tables.Where(x => x.Name == "Commercials").Select(x => x.Id).First(),
                                    TableRecordId = Model.Commercial.Id
                                };
                                context.AuthenticationEntities.Add(commercialAuthenticationEntity);
                                await context.SaveChangesAsync();
                                int counter = 0;
                                foreach (var company in Model.AvailableCompanies)
                                {
                                    if (company.IsChecked == true)
                                    {
                                        CompanyAuthenticationEntity companyEmployee = new CompanyAuthenticationEntity
                                        {
                                            AuthenticationEntityId = commercialAuthenticationEntity.Id,
                                            CompanyId = company.Entity.Id,
                                            IsDefault = counter == 0
                                        };
                                        context.CompaniesAuthenticationEntities.Add(companyEmployee);
                                        counter++;
                                    }
                                }
                                await context.SaveChangesAsync();
                                #endregion
                            }
                            else if (authenticationEntity != null)
                            {
                                #region commercial update
                                authenticationEntity.DatabaseId = Model.SelectedDatabase.Id;
                                // A commercial edit rewrites the references and replaces the
                                // company links like the other roles.
                                authenticationEntity.TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase)).Tables.Where(x => x.Name == "Commercials").Select(x => x.Id).First();
                                authenticationEntity.TableRecordId = Model.Commercial.Id;
                                context.CompaniesAuthenticationEntities.RemoveRange(context.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntityId == authenticationEntity.Id));
                                int counter = 0;
                                foreach (var company in Model.AvailableCompanies)
                                {
                                    if (company.IsChecked == true)
                                    {
                                        CompanyAuthenticationEntity companyCustomer = new CompanyAuthenticationEntity
                                        {
                                            AuthenticationEntityId = authenticationEntity.Id,
                                            CompanyId = company.Entity.Id,
                                            IsDefault = counter == 0
                                        };
                                        context.CompaniesAuthenticationEntities.Add(companyCustomer);
                                        counter++;
                                    }
                                }
                                await context.SaveChangesAsync();
                                #endregion
                            }
                            break;
                    }

                    // A final synchronous flush of anything still pending on the context. For a
                    // radio index outside 0–3, no branch runs and only this call executes.
                    int result = context.SaveChanges();

                    // The permission window is opened only after the user and links are committed,
                    // because its rows carry the user's Id.
                    await _setPermissions();

                    // The list this window was opened from, if any, is re-filtered so it shows the
                    // saved user.
                    if (SourceEditableListViewModel != null)
                        SourceEditableListViewModel.Filter();

                    // The snackbar is queued through the window's Dispatcher, so the UI update
                    // runs on the UI thread even if this method resumed on another thread.
                    Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                    return true;
                }
            }
            catch (Exception e)
            {
                // An error message is shown and the exception is rethrown, so SaveAsync never
                // returns false; callers see failures as exceptions.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar","",null)));
                throw;
            }
        }

        /// <summary>
        /// To set the general permissions of the user
        /// </summary>
        /// <returns></returns>
        async System.Threading.Tasks.Task _setPermissions()
        {
            var _model = this;
            // This collects the distinct database Ids across all checked companies. For example,
            // if company A has databases 1 and 2 and company B has 2, the list is [1, 2].
            var dbs = new List<int>();

            // Get all unique databases
            foreach (var grp in _model.Model.AvailableCompanies.Where(x => x.IsChecked == true).SelectMany(x => x.Databases).GroupBy(x => x.Entity.Id))
            {
                dbs.Add(grp.First().Entity.Id);
            }

            List<UserDatabase> udbs = new List<UserDatabase>();

            using (var context = new AuthenticationDatabaseContainer())
            {
                // Only the company name and database are fetched in the query. UserDatabase
                // objects are built in memory after ToList. There is one row per non-deleted
                // company–database pair, so a database shared by two checked companies appears
                // twice.
                udbs = context.CompaniesDatabases.Where(x => !x.isDeleted &&
                    dbs.Contains(x.DatabaseId)
                ).Select(x => new
                {
                    CompanyName = x.Company.Name,
                    Database = x.Database
                })
                .ToList()
                .Select(x => new UserDatabase
                {
                    Database = x.Database,
                    CompanyName = x.CompanyName,
                    UserId = _model.Model.Entity.Id
                }).ToList();
            }

            // The permission editor is bound directly to the list built above, and the child
            // window is centered at normal size without resizing to fit its content.
            Child window = new Child(new UserDatabasesPermissionSetter { DataContext = udbs })
            {
                WindowState = System.Windows.WindowState.Normal,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                SizeToContent = SizeToContent.Manual
            };

            // The window title combines a localized prompt with the saved username in quotes.
            WindowsManager.OpenWindow(window, $"{Properties.Resources.UserAdd_SelectDatabaseForUserPermissionSettings_Text} '{_model.Model.Entity.Username}'");
        }
        /// <summary>
        /// This always returns true, so both password commands are always enabled.
        /// </summary>
        public bool CanSet()
        {
            return true;
        }
        public void SetPassword(System.Windows.Controls.PasswordBox param)
        {
            // The SecureString is copied into the model here because PasswordBox does not expose
            // its password for data binding. SaveAsync hashes this value.
            Model.SecurePassword = param.SecurePassword;
        }

        public void SetConfirmPassword(System.Windows.Controls.PasswordBox param)
        {
            // The confirmation is kept separately from the password. SaveAsync hashes only
            // Model.SecurePassword.
            Model.ConfirmSecurePassword = param.SecurePassword;
        }
    }
}
