/*
 * Backs the dialog that edits one user account and links it to an employee, sales agent, customer
 * or commercial record. Commands take the password from the password boxes and handle the profile
 * picture; the constructor loads the authentication data the model needs. SaveAsync closes the
 * dialog and hashes any new password. It then writes the linked record's row and that row's
 * company links to the authentication database, upserts the user and reports the result in the
 * snackbar. Sessions queries every database of every company in Model.AvailableCompanies each time
 * it is read, and IsOnline chooses whether offline sessions are included.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.Images;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ERPResources = ERP.Core.Properties.Resources;

using System;
using ERP.Database.Authentication;
using System.Windows.Data;
using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit view model for a user: keeps password, profile picture and role selection in Model and
    /// persists them across the authentication database and the per-company databases.
    /// </summary>
    public class UserEditViewModel : BaseEditViewModel<UserModel, Database.Authentication.User>
    {
        /// <summary>
        /// Cache for UsersCostsComboItems; null until the getter runs for the first time.
        /// </summary>
        private Dictionary<int, string> _usersCostsComboItems;

        /// <summary>
        /// Items are loaded once per view model and then reused, so later changes to the combo
        /// items stay hidden until a new view model is created.
        /// </summary>
        public Dictionary<int, string> UsersCostsComboItems
        {
            get
            {
                if (_usersCostsComboItems == null)
                {
                    // The model is disposed as soon as the dictionary is built; ToDictionary runs
                    // the query before the using block ends.
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted items whose parent combo box has the description
                        // "UsersCosts". Each maps its Id to its display name.
                        _usersCostsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts")
                        .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _usersCostsComboItems;
            }
        }

        #region Properties

        /// <summary>
        /// Filter flag for Sessions; the constructor sets it to true, so the dialog first lists
        /// online sessions only.
        /// </summary>
        private bool _isOnline;
        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                _isOnline = value;
                NotifyPropertyChanged(nameof(IsOnline));
                // Sessions is rebuilt on every read, so raising its change notification here makes
                // the view run the queries again with the new filter.
                NotifyPropertyChanged(nameof(Sessions));
            }
        }

        /// <summary>
        /// Builds a fresh list on every get by opening a context for each database of each
        /// available company. Reading it costs one query per company database.
        /// </summary>
        public List<SessionModel> Sessions
        {
            get
            {
                List<SessionModel> sessions = new List<SessionModel>();
                // Only companies in Model.AvailableCompanies are searched, checked or not.
                foreach(CompanyModel company in Model.AvailableCompanies)
                {
                    foreach(CompanyDatabase companyDatabase in company.Entity.CompanyDatabases)
                    {
                        string databaseConnectionString = DatabaseContextManager.BuildConnectionString(companyDatabase.Database);
                        // Each company database gets its own short-lived context, built from that
                        // database's connection string.
                        ErpDatabaseContainer databaseContext = ErpDatabaseContainer.Create(databaseConnectionString);
                        IEnumerable<Session> sessionsResult;
                        // When IsOnline is true only sessions flagged online are kept; otherwise
                        // every non-deleted session of the user is returned.
                        if (IsOnline)
                        {
                            sessionsResult = databaseContext.Sessions.Where(x => !x.IsDeleted && x.UserId == Model.Entity.Id && x.IsOnline == true);
                        }
                        else
                        {
                            sessionsResult = databaseContext.Sessions.Where(x => !x.IsDeleted && x.UserId == Model.Entity.Id);
                        }
                        // The query is deferred and runs here. This loop must finish before the
                        // context is disposed below, or enumeration would fail.
                        foreach(Session session in sessionsResult)
                        {
                            SessionModel sessionModel = new SessionModel(session);
                            // Labels each session with its origin, e.g. company "North" and
                            // database key "Main" give "North - Main".
                            sessionModel.DatabaseKey = companyDatabase.Company.Name + " - " + companyDatabase.Database.Key;
                            sessions.Add(sessionModel);
                        }
                        databaseContext.Dispose();
                    }
                }
                return sessions;
            }
        }
        #endregion


        #region Commands

        /// <summary>
        /// Created lazily on first access and reused afterwards.
        /// </summary>
        private Interfaces.DelegateCommand _passwordCommand;
        /// <summary>
        /// The PasswordBox itself is the command parameter because its password cannot be
        /// data-bound, so the command reads SecurePassword from the control.
        /// </summary>
        public Interfaces.DelegateCommand PasswordCommand
        {
            get
            {
                if (_passwordCommand == null)
                {
                    _passwordCommand = new Interfaces.DelegateCommand(
                        param => SetPassword(param as PasswordBox),
                        param => CanSet());
                }
                return _passwordCommand;
            }
        }

        private Interfaces.DelegateCommand _confirmPasswordCommand;
        /// <summary>
        /// Same pattern as PasswordCommand, but it fills the confirmation password on the model.
        /// </summary>
        public Interfaces.DelegateCommand ConfirmPasswordCommand
        {
            get
            {
                if (_confirmPasswordCommand == null)
                {
                    _confirmPasswordCommand = new Interfaces.DelegateCommand(
                        param => SetConfirmPassword(param as PasswordBox),
                        param => CanSet());
                }
                return _confirmPasswordCommand;
            }
        }

        private Interfaces.DelegateCommand _uploadProfilePicCommand;
        /// <summary>
        /// Runs the file picker and stores a 120x120 thumbnail; CanUploadProfilePic always allows
        /// it.
        /// </summary>
        public Interfaces.DelegateCommand UploadProfilePicCommand
        {
            get
            {
                if (_uploadProfilePicCommand is null)
                {
                    _uploadProfilePicCommand = new Interfaces.DelegateCommand(
                        param => UploadProfilePic(param),
                        param => CanUploadProfilePic());
                }
                return _uploadProfilePicCommand;
            }
        }

        private Interfaces.DelegateCommand _removeProfilePicCommand;
        /// <summary>
        /// Enabled only while Model.CanDeleteProfilePic is true. Upload and remove raise that
        /// property's notification, so the command's state can be refreshed.
        /// </summary>
        public Interfaces.DelegateCommand RemoveProfilePicCommand
        {
            get
            {
                if (_removeProfilePicCommand is null)
                {
                    _removeProfilePicCommand = new Interfaces.DelegateCommand(
                        param => RemoveProfilePic(param),
                        param => CanRemoveProfilePic());
                }
                return _removeProfilePicCommand;
            }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Backing field for CanEditCompaniesDatabases, set once by the constructor.
        /// </summary>
        private bool _canEditCompaniesDatabases;
        public bool CanEditCompaniesDatabases
        {
            get { return _canEditCompaniesDatabases; }
            set
            {
                _canEditCompaniesDatabases = value;
                NotifyPropertyChanged(nameof(CanEditCompaniesDatabases));
            }
        }
        private Dictionary<int, string> _wmsTypesComboItems;
        /// <summary>
        /// Fixed two-entry lookup: key 0 uses the finished-good label and key 1 the paper-roll
        /// label, both from the resources. It is built on first read.
        /// </summary>
        public Dictionary<int, string> WmsTypesComboItems
        {
            get
            {
                if (_wmsTypesComboItems == null)
                {
                    _wmsTypesComboItems = new Dictionary<int, string>();
                    _wmsTypesComboItems.Add(0, ERPResources.ComboBoxes_ProductGroupProductTypes_Items_FinishedGood);
                    _wmsTypesComboItems.Add(1, ERPResources.ComboBoxes_ProductGroupProductTypes_Items_PaperRoll);
                }
                return _wmsTypesComboItems;
            }
        }
        /// <summary>
        /// Calls with two arguments bind to this overload, not to the one with the optional
        /// parameter, so they set CanEditCompaniesDatabases to false.
        /// </summary>
        public UserEditViewModel(IEditableListViewModel<UserModel, Database.Authentication.User> editableListViewModel, UserModel model) : this(editableListViewModel, model, false)
        {
        }

        /// <summary>
        /// The default of true applies only to calls that bind to this overload without the third
        /// argument; two-argument calls resolve to the overload above.
        /// </summary>
        public UserEditViewModel(IEditableListViewModel<UserModel, Database.Authentication.User> editableListViewModel, UserModel model, bool canEditCompaniesDatabases = true) : 
            base(editableListViewModel, model)
        {
            // Setting IsOnline through the property raises notifications for IsOnline and Sessions
            // during construction.
            IsOnline = true;
            CanEditCompaniesDatabases = canEditCompaniesDatabases;
            // Loads the user's authentication link into the model. Without it,
            // RadioButtonSelectedIndex and the linked record would be missing when the dialog
            // opens.
            Model.LoadAuthenticationEntityModel();
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Writes the user and the record it is linked to. Returns true when the final user save
        /// writes zero or one row and false otherwise; in both cases a snackbar message is shown.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // CloseDialog touches UI objects, so it is marshalled to the UI thread with
            // Dispatcher.Invoke, which blocks until the dialog has closed.
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                CloseDialog();
            }));
            // A new hash is computed only when a password was entered; an empty or null
            // SecurePassword leaves the stored hash as it is.
            if(Model.SecurePassword != null && Model.SecurePassword.Length > 0)
            {
                // The hash uses the user's existing Salt, so it must be set on the entity before
                // this point.
                Model.Entity.Password = Security.Hash(Model.SecurePassword, true, Model.Entity.Salt);
            }
            // When the entity holds no picture, for example after RemoveProfilePic, its value
            // comes from converting the model's ProfilePic image.
            if(Model.Entity.ProfilePic == null)
            {
                Model.Entity.ProfilePic = Images.ConvertToBase64((BitmapSource)Model.ProfilePic);
            }

            //get database
            AuthenticationDatabaseContainer databaseContext = DatabaseContextManager.GetAuthentication();
            //get authentication entity
            AuthenticationEntity authenticationEntity = databaseContext.AuthenticationEntities.Where(x => x.UserId == Model.Entity.Id).FirstOrDefault();
            
            //add/edit authentication entity
            int entityKey;
            // The index picks the kind of linked record, as the case comments show. Any other
            // value skips linking and only the user row is saved.
            switch (Model.RadioButtonSelectedIndex)
            {
                case 0: //employee
                    // Existing link: the employee row is updated field by field instead of being
                    // replaced.
                    if(authenticationEntity != null)
                    {
                        // Looks up the Employees row whose Id equals the link's TableRecordId;
                        // First throws if no such row exists.
                        Employee employee = databaseContext.Employees.Where(x => x.Id == authenticationEntity.TableRecordId).First();
                        employee.Name = Model.Employee.Entity.Name;
                        employee.Surname = Model.Employee.Entity.Surname;
                        employee.PhoneNumber = Model.Employee.Entity.PhoneNumber;
                        employee.Email = Model.Employee.Entity.Email;
                        employee.MinCostId = Model.Employee.Entity.MinCostId;
                        employee.MaxCostId = Model.Employee.Entity.MaxCostId;
                        employee.SilentCostId = Model.Employee.Entity.SilentCostId;
                        // Company links are rebuilt rather than compared: every old link for this
                        // entity is removed, then one is added per checked company, and one
                        // SaveChanges writes both.
                        databaseContext.CompaniesAuthenticationEntities.RemoveRange(
                            databaseContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntityId == authenticationEntity.Id));
                        // Counts checked companies so that only the first one becomes the default.
                        int i = 0;
                        foreach (CompanyModel company in Model.AvailableCompanies)
                        {
                            if (company.IsChecked)
                            {
                                CompanyAuthenticationEntity companyEntity = new CompanyAuthenticationEntity
                                {
                                    AuthenticationEntityId = authenticationEntity.Id,
                                    CompanyId = company.Entity.Id,
                                    IsDefault = i == 0
                                };
                                databaseContext.CompaniesAuthenticationEntities.Add(companyEntity);
                                i++;
                            }
                        }
                        await databaseContext.SaveChangesAsync();
                    }
                    else
                    {
                        // The new employee is saved first so that its generated Id can be used as
                        // TableRecordId below.
                        databaseContext.Employees.Add(Model.Employee.Entity);
                        await databaseContext.SaveChangesAsync();
                        // Employee links have no DatabaseId; their table id comes from the
                        // authentication database's own "Employees" table entry.
                        AuthenticationEntity newAuthenticationEntity = new AuthenticationEntity
                        {
                            UserId = Model.Entity.Id,
                            DatabaseId = null,
                            TableId = databaseContext.AuthenticationTables.Where(x => x.Name == "Employees").Select(x => x.Id).First(),
                            TableRecordId = Model.Employee.Entity.Id
                        };
                        databaseContext.AuthenticationEntities.Add(newAuthenticationEntity);
                        // Saved before the company links are built, because those links need
                        // newAuthenticationEntity.Id.
                        await databaseContext.SaveChangesAsync();
                        int i = 0;
                        foreach (CompanyModel company in Model.AvailableCompanies)
                        {
                            if (company.IsChecked)
                            {
                                CompanyAuthenticationEntity companyEntity = new CompanyAuthenticationEntity
                                {
                                    AuthenticationEntityId = newAuthenticationEntity.Id,
                                    CompanyId = company.Entity.Id,
                                    IsDefault = i == 0
                                };
                                databaseContext.CompaniesAuthenticationEntities.Add(companyEntity);
                                i++;
                            }
                        }
                        await databaseContext.SaveChangesAsync();
                    }
                    break;
                case 1: //salesagent
                    if (authenticationEntity != null)
                    {
                        // Sales agents live in a company database, so the link records the
                        // selected database and a table id read from that database's Tables list.
                        authenticationEntity.DatabaseId = Model.SelectedDatabase.Id;
                        // A separate context is opened on the selected database just to resolve
                        // the "SalesAgents" table id; First throws if that table entry is missing.
                        authenticationEntity.TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase))
                            .Tables.Where(x => x.Name == "SalesAgents").Select(x => x.Id).First();
                        // Points the link at the sales agent chosen in the model; nothing on the
                        // sales agent record itself is changed.
                        authenticationEntity.TableRecordId = Model.SalesAgent.Id;
                        databaseContext.CompaniesAuthenticationEntities.RemoveRange(
                            databaseContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntityId == authenticationEntity.Id));
                        int i = 0;
                        foreach (CompanyModel company in Model.AvailableCompanies)
                        {
                            if (company.IsChecked)
                            {
                                CompanyAuthenticationEntity companyEntity = new CompanyAuthenticationEntity
                                {
                                    AuthenticationEntityId = authenticationEntity.Id,
                                    CompanyId = company.Entity.Id,
                                    IsDefault = i == 0
                                };
                                databaseContext.CompaniesAuthenticationEntities.Add(companyEntity);
                                i++;
                            }
                        }
                        await databaseContext.SaveChangesAsync();
                    }
                    else
                    {
                        // New sales-agent link: the same fields as the update path. It is saved
                        // before the company links so that its Id exists.
                        AuthenticationEntity newAuthenticationEntity = new AuthenticationEntity
                        {
                            UserId = Model.Entity.Id,
                            DatabaseId = Model.SelectedDatabase.Id,
                            TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase))
                            .Tables.Where(x => x.Name == "SalesAgents").Select(x => x.Id).First(),
                            TableRecordId = Model.SalesAgent.Id
                        };
                        databaseContext.AuthenticationEntities.Add(newAuthenticationEntity);
                        await databaseContext.SaveChangesAsync();
                        int i = 0;
                        foreach (CompanyModel company in Model.AvailableCompanies)
                        {
                            if (company.IsChecked)
                            {
                                CompanyAuthenticationEntity companyEntity = new CompanyAuthenticationEntity
                                {
                                    AuthenticationEntityId = newAuthenticationEntity.Id,
                                    CompanyId = company.Entity.Id,
                                    IsDefault = i == 0
                                };
                                databaseContext.CompaniesAuthenticationEntities.Add(companyEntity);
                                i++;
                            }
                        }
                        await databaseContext.SaveChangesAsync();
                    }
                    break;
                case 2: //customer
                    if (authenticationEntity != null)
                    {
                        // Customer links follow the sales-agent pattern, with the "Customers"
                        // table and Model.Customer.
                        authenticationEntity.DatabaseId = Model.SelectedDatabase.Id;
                        authenticationEntity.TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase))
                            .Tables.Where(x => x.Name == "Customers").Select(x => x.Id).First();
                        authenticationEntity.TableRecordId = Model.Customer.Id;
                        databaseContext.CompaniesAuthenticationEntities.RemoveRange(
                            databaseContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntityId == authenticationEntity.Id));
                        int i = 0;
                        foreach (CompanyModel company in Model.AvailableCompanies)
                        {
                            if (company.IsChecked)
                            {
                                CompanyAuthenticationEntity companyEntity = new CompanyAuthenticationEntity
                                {
                                    AuthenticationEntityId = authenticationEntity.Id,
                                    CompanyId = company.Entity.Id,
                                    IsDefault = i == 0
                                };
                                databaseContext.CompaniesAuthenticationEntities.Add(companyEntity);
                                i++;
                            }
                        }
                        await databaseContext.SaveChangesAsync();
                    }
                    else
                    {
                        // New customer link, saved first so that its Id can be used for the
                        // company links.
                        AuthenticationEntity newAuthenticationEntity = new AuthenticationEntity
                        {
                            UserId = Model.Entity.Id,
                            DatabaseId = Model.SelectedDatabase.Id,
                            TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase))
                            .Tables.Where(x => x.Name == "Customers").Select(x => x.Id).First(),
                            TableRecordId = Model.Customer.Id
                        };
                        databaseContext.AuthenticationEntities.Add(newAuthenticationEntity);
                        await databaseContext.SaveChangesAsync();
                        int i = 0;
                        foreach (CompanyModel company in Model.AvailableCompanies)
                        {
                            if (company.IsChecked)
                            {
                                CompanyAuthenticationEntity companyEntity = new CompanyAuthenticationEntity
                                {
                                    AuthenticationEntityId = newAuthenticationEntity.Id,
                                    CompanyId = company.Entity.Id,
                                    IsDefault = i == 0
                                };
                                databaseContext.CompaniesAuthenticationEntities.Add(companyEntity);
                                i++;
                            }
                        }
                        await databaseContext.SaveChangesAsync();
                    }
                    break;
                case 3: //commercial
                    if (authenticationEntity != null)
                    {
                        // Commercial links follow the same pattern, with the "Commercials" table
                        // and Model.Commercial.
                        authenticationEntity.DatabaseId = Model.SelectedDatabase.Id;
                        authenticationEntity.TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase))
                            .Tables.Where(x => x.Name == "Commercials").Select(x => x.Id).First();
                        authenticationEntity.TableRecordId = Model.Commercial.Id;
                        databaseContext.CompaniesAuthenticationEntities.RemoveRange(
                            databaseContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntityId == authenticationEntity.Id));
                        int i = 0;
                        foreach (CompanyModel company in Model.AvailableCompanies)
                        {
                            if (company.IsChecked)
                            {
                                CompanyAuthenticationEntity companyEntity = new CompanyAuthenticationEntity
                                {
                                    AuthenticationEntityId = authenticationEntity.Id,
                                    CompanyId = company.Entity.Id,
                                    IsDefault = i == 0
                                };
                                databaseContext.CompaniesAuthenticationEntities.Add(companyEntity);
                                i++;
                            }
                        }
                        await databaseContext.SaveChangesAsync();
                    }
                    else
                    {
                        // New commercial link, saved first so that its Id can be used for the
                        // company links.
                        AuthenticationEntity newAuthenticationEntity = new AuthenticationEntity
                        {
                            UserId = Model.Entity.Id,
                            DatabaseId = Model.SelectedDatabase.Id,
                            TableId = ErpDatabaseContainer.Create(DatabaseContextManager.BuildConnectionString(Model.SelectedDatabase))
                            .Tables.Where(x => x.Name == "Commercials").Select(x => x.Id).First(),
                            TableRecordId = Model.Commercial.Id
                        };
                        databaseContext.AuthenticationEntities.Add(newAuthenticationEntity);
                        await databaseContext.SaveChangesAsync();
                        int i = 0;
                        foreach (CompanyModel company in Model.AvailableCompanies)
                        {
                            if (company.IsChecked)
                            {
                                CompanyAuthenticationEntity companyEntity = new CompanyAuthenticationEntity
                                {
                                    AuthenticationEntityId = newAuthenticationEntity.Id,
                                    CompanyId = company.Entity.Id,
                                    IsDefault = i == 0
                                };
                                databaseContext.CompaniesAuthenticationEntities.Add(companyEntity);
                                i++;
                            }
                        }
                        await databaseContext.SaveChangesAsync();
                    }
                    break;
            }

            // AddOrUpdate matches on the entity key: it updates the existing user row or inserts a
            // new one, including any new password hash and picture.
            databaseContext.Users.AddOrUpdate(new Database.Authentication.User[] { Model.Entity });
            // SaveChanges returns the number of rows written; this is the only synchronous save in
            // the method.
            entityKey = databaseContext.SaveChanges();

            // One written row, or zero when nothing on the user changed, counts as success. Any
            // other count shows the save-error message and returns false.
            if (entityKey == 0 || entityKey == 1)
            {
                // Snackbar messages are posted through the dispatcher because SaveAsync may
                // continue off the UI thread after the awaits above.
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
                }));
                return true;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
                }));
                return false;
            }
        }

        /// <summary>
        /// Adds no rule of its own: the result is exactly what the base class reports.
        /// </summary>
        public override bool CanSave()
        {
            bool retval = true;
            if (!base.CanSave())
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Closes the dialog without saving, then refreshes the source list's default view so that
        /// it re-reads its items.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                CloseDialog();
            }));
            // Refresh re-applies the list view's sorting and filtering to the current contents of
            // ModelsList.
            CollectionViewSource.GetDefaultView(SourceEditableListViewModel.ModelsList).Refresh();
        }
        /// <summary>
        /// Always false, so any command that checks it stays disabled for users in this dialog.
        /// </summary>
        public override bool CanDelete()
        {
            return false;
        }

        /// <summary>
        /// Always true; both password commands stay enabled.
        /// </summary>
        public bool CanSet()
        {
            return true;
        }

        public void SetPassword(PasswordBox param)
        {
            // Only the SecureString is kept; SaveAsync hashes it, and only when it is not empty.
            Model.SecurePassword = param.SecurePassword;
        }

        public void SetConfirmPassword(PasswordBox param)
        {
            // Stores the confirmation password next to the main one; this file does not read it
            // again.
            Model.ConfirmSecurePassword = param.SecurePassword;
        }

        private bool CanUploadProfilePic()
        {
            return true;
        }

        /// <summary>
        /// Lets the user pick a PNG or JPG, starting in the users folder, and stores a 120x120
        /// scaled copy on the entity as Base64.
        /// </summary>
        private void UploadProfilePic(object param)
        {
            FilePicker fp = new FilePicker(@"C:\Users");
            fp.SetExtensions("*.png", "*.jpg");

            string imagePath = fp.ShowDialog(CurrentWindow);
            // The image is scaled to 120 by 120 before encoding, which keeps the stored string
            // small.
            System.Drawing.Image imageThumbnail = Images.ScaleImage(imagePath, 120, 120);
            Model.Entity.ProfilePic = Images.ConvertToBase64(imageThumbnail);
            // Clearing the model's image makes the view take the picture from the new Base64
            // string.
            Model.ProfilePic = null;
            // Raised so that RemoveProfilePicCommand can re-check whether a picture can now be
            // deleted.
            Model.NotifyPropertyChanged("CanDeleteProfilePic");
        }
        private bool CanRemoveProfilePic()
        {
            return Model.CanDeleteProfilePic;
        }
        /// <summary>
        /// Clears the picture in both places; on the next save, SaveAsync fills the entity's
        /// picture from Model.ProfilePic because the entity's value is null.
        /// </summary>
        private void RemoveProfilePic(object param)
        {
            Model.Entity.ProfilePic = null;
            Model.ProfilePic = null;
            Model.NotifyPropertyChanged("CanDeleteProfilePic");
        }
        #endregion
    }
}
