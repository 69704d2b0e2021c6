/*
 * Wraps a User entity for data binding, together with the person record linked to it, which can be
 * an employee, sales agent, customer or commercial. Companies, roles and employees come from the
 * authentication database. Sales agents, commercials and customers come from the company database
 * chosen through SelectedCompany and SelectedDatabase. LoadAuthenticationEntityModel fills in the
 * person, the radio-button state and the company check marks. Setting SelectedCompany raises a
 * change for Databases, whose getter resets SelectedDatabase, whose setter in turn raises changes
 * for the per-database lists. Display properties open their own authentication context on each
 * read, and loading and deleting users also go through that context rather than an ERP one.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Utilities.Images;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ERP.Core.Models
{
    /// <summary>
    /// Entity, Validator and NotifyPropertyChanged come from BaseModel; this class overrides entity
    /// loading, the edit check, validation and the attachment and notes flags for users.
    /// </summary>
    public class UserModel : BaseModel<User, IGenericTable<ITableField>>
    {
        #region Fields

        private SecureString _securePassword;

        private SecureString _confirmSecurePassword;

        private bool _existingEmployee;

        private DelegateCommand _switchToExistingEmployeeCommand;

        private DelegateCommand _changeRadioButtonSelectedIndexCommand;

        /// <summary>
        /// Index of the chosen person type, using the numbering set in
        /// LoadAuthenticationEntityModel: 0 employee, 1 sales agent, 2 customer, 3 commercial.
        /// </summary>
        private int _radioButtonSelectedIndex;

        private bool _isEmployeeRadioButtonChecked;

        private bool _isSalesAgentRadioButtonChecked;

        private bool _isCustomerRadioButtonChecked;

        private bool _isCommercialRadioButtonChecked;

        private bool _isEmployeeRadioButtonEnabled;

        private bool _isSalesAgentRadioButtonEnabled;

        private bool _isCustomerRadioButtonEnabled;

        private bool _isCommercialRadioButtonEnabled;

        private List<Role> _rolesList;

        private ObservableCollection<CompanyModel> _companies;

        private ObservableCollection<CompanyModel> _availableCompanies;

        private Company _selectedCompany;

        /// <summary>
        /// Last Databases collection handed out, kept so that a read whose set of ids is unchanged
        /// returns this same instance.
        /// </summary>
        private ObservableCollection<DatabaseModel> _oldDatabases;

        private ERP.Database.Authentication.Database _selectedDatabase;

        /// <summary>
        /// Database the per-database lists were last built for; the SelectedDatabase setter assigns
        /// it after raising its notifications.
        /// </summary>
        private ERP.Database.Authentication.Database _usedDatabase;

        private Dictionary<EmployeeModel, string> _employeeComboItems;

        private Dictionary<SalesAgent, string> _salesAgentComboItems;

        private Dictionary<Commercial, string> _commercialsComboItems;

        private CustomersSearchListViewModel _customersSearchListViewModel;

        private EmployeeModel _employee;

        private SalesAgent _salesAgent;

        private Commercial _commercial;

        private Customer _customer;

        private BitmapImage _profilePic;

        /// <summary>
        /// Cached employee linked to this user, filled by ExportEmployee and read by the three cost
        /// properties.
        /// </summary>
        private Employee _exportEmployee;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Never returns null: when the field is null, including after null was assigned, the
        /// getter stores and returns a new empty SecureString. The setter raises no change
        /// notification.
        /// </summary>
        public SecureString SecurePassword
        {
            get
            {
                if (_securePassword == null)
                {
                    _securePassword = new SecureString();
                }
                return _securePassword;
            }
            set
            {
                _securePassword = value;
            }
        }

        /// <summary>
        /// Same lazy rule as SecurePassword; _shouldApplyPasswordStrengthValidationRules compares
        /// both values against an empty SecureString.
        /// </summary>
        public SecureString ConfirmSecurePassword
        {
            get
            {
                if (_confirmSecurePassword == null)
                {
                    _confirmSecurePassword = new SecureString();
                }
                return _confirmSecurePassword;
            }
            set
            {
                _confirmSecurePassword = value;
            }
        }

        /// <summary>
        /// Set from the switch command's parameter; when false, SwitchToExistingEmployee pre-fills
        /// the new employee's phone number.
        /// </summary>
        public bool ExistingEmployee
        {
            get
            {
                return _existingEmployee;
            }
            set
            {
                _existingEmployee = value;
                NotifyPropertyChanged("ExistingEmployee");
            }
        }

        /// <summary>
        /// Created once on first read and then reused. Its can-execute check always returns true,
        /// and the parameter's ToString must parse as a bool, such as "True" or "false", or
        /// bool.Parse throws.
        /// </summary>
        public DelegateCommand SwitchToExistingEmployeeCommand
        {
            get
            {
                if (_switchToExistingEmployeeCommand == null)
                {
                    _switchToExistingEmployeeCommand = new DelegateCommand(
                        param => SwitchToExistingEmployee(param),
                        param => CanSwitchToExistingEmployee());
                }

                return _switchToExistingEmployeeCommand;
            }
        }

        /// <summary>
        /// Created once and reused. The parameter's ToString must parse as an int: "2" selects the
        /// customer index, while a value such as "A" throws FormatException inside
        /// ChangeRadioButtonSelectedIndex.
        /// </summary>
        public DelegateCommand ChangeRadioButtonSelectedIndexCommand
        {
            get
            {
                if (_changeRadioButtonSelectedIndexCommand == null)
                {
                    _changeRadioButtonSelectedIndexCommand = new DelegateCommand(
                        param => ChangeRadioButtonSelectedIndex(param),
                        param => CanChangeRadioButtonSelectedIndex());
                }

                return _changeRadioButtonSelectedIndexCommand;
            }
        }

        public int RadioButtonSelectedIndex
        {
            get
            {
                return _radioButtonSelectedIndex;
            }
            set
            {
                _radioButtonSelectedIndex = value;
                NotifyPropertyChanged("RadioButtonSelectedIndex");
            }
        }

        /// <summary>
        /// The checked and enabled flags below store their values without raising change
        /// notifications. LoadAuthenticationEntityModel sets them in groups so that only the loaded
        /// person's type is enabled and checked, or all four types are enabled for a user with no
        /// linked person.
        /// </summary>
        public bool IsEmployeeRadioButtonChecked
        {
            get
            {
                return _isEmployeeRadioButtonChecked;
            }
            set
            {
                _isEmployeeRadioButtonChecked = value;
            }
        }

        public bool IsSalesAgentRadioButtonChecked
        {
            get
            {
                return _isSalesAgentRadioButtonChecked;
            }
            set
            {
                _isSalesAgentRadioButtonChecked = value;
            }
        }

        public bool IsCustomerRadioButtonChecked
        {
            get
            {
                return _isCustomerRadioButtonChecked;
            }
            set
            {
                _isCustomerRadioButtonChecked = value;
            }
        }

        public bool IsCommercialRadioButtonChecked
        {
            get
            {
                return _isCommercialRadioButtonChecked;
            }
            set
            {
                _isCommercialRadioButtonChecked = value;
            }
        }

        public bool IsEmployeeRadioButtonEnabled
        {
            get
            {
                return _isEmployeeRadioButtonEnabled;
            }
            set
            {
                _isEmployeeRadioButtonEnabled = value;
            }
        }

        public bool IsSalesAgentRadioButtonEnabled
        {
            get
            {
                return _isSalesAgentRadioButtonEnabled;
            }
            set
            {
                _isSalesAgentRadioButtonEnabled = value;
            }
        }

        public bool IsCustomerRadioButtonEnabled
        {
            get
            {
                return _isCustomerRadioButtonEnabled;
            }
            set
            {
                _isCustomerRadioButtonEnabled = value;
            }
        }

        public bool IsCommercialRadioButtonEnabled
        {
            get
            {
                return _isCommercialRadioButtonEnabled;
            }
            set
            {
                _isCommercialRadioButtonEnabled = value;
            }
        }

        /// <summary>
        /// Loaded once from the shared authentication context and cached, leaving out the role with
        /// Id 0 and soft-deleted roles; roles added later are not seen by this instance.
        /// </summary>
        public List<Role> RolesList
        {
            get
            {
                if (_rolesList == null)
                {
                    _rolesList = DatabaseContextManager.GetAuthentication().Roles.Where(x => x.Id != 0 && x.isDeleted == false).ToList();
                }

                return _rolesList;
            }
        }

        /// <summary>
        /// Built only for a saved user (Entity.Id not 0); for a new user the getter returns null.
        /// Link rows are filtered to this user and to rows that are not soft-deleted, and companies
        /// are deduplicated in the query. The CompanyModel wrappers are built after ToList, so
        /// their constructor runs in memory rather than in SQL. The link flagged IsDefault, if any,
        /// becomes SelectedCompany, which also raises a change for Databases.
        /// </summary>
        public ObservableCollection<CompanyModel> Companies
        {
            get
            {
                if (_companies == null && this.Entity.Id != 0)
                {
                    using (AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer())
                    {
                        IQueryable<CompanyAuthenticationEntity> companyAuthenticationEntities = authenticationDatabase.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == this.Entity.Id && !x.isDeleted);
                        Company companyDefaultIndexer = companyAuthenticationEntities.FirstOrDefault(x => x.IsDefault)?.Company;

                        var companies = companyAuthenticationEntities
                            .Select(x => x.Company)
                            .Distinct()
                            .ToList()
                            .Select(x => new CompanyModel(x));
                        _companies = new ObservableCollection<CompanyModel>(companies);


                        this.SelectedCompany = companyDefaultIndexer;
                    }
                }

                return _companies;
            }
        }

        /// <summary>
        /// Companies linked to the user of the current session, not to this model's user, built
        /// once and cached. These CompanyModel instances carry the IsChecked flags that
        /// LoadAuthenticationEntityModel and ChangeRadioButtonSelectedIndex set.
        /// </summary>
        public ObservableCollection<CompanyModel> AvailableCompanies
        {
            get
            {
                if (_availableCompanies == null)
                {
                    AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
                    int? userId = SessionHandler.CurrentSession?.UserId;
                    var companyAuthenticationEntities = authenticationDatabase.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == userId && !x.isDeleted);
                    var companies = companyAuthenticationEntities
                        .Select(x => x.Company)
                        .Distinct()
                        .ToList()
                        .Select(x => new CompanyModel(x));
                    _availableCompanies = new ObservableCollection<CompanyModel>(companies);
                }
                return _availableCompanies;
            }
        }

        /// <summary>
        /// Setting a company also raises a change for Databases, so a bound view re-reads that list
        /// and, through its getter, moves SelectedDatabase to the company's first database.
        /// </summary>
        public Company SelectedCompany
        {
            get
            {
                return _selectedCompany;
            }
            set
            {
                _selectedCompany = value;
                NotifyPropertyChanged("SelectedCompany");
                NotifyPropertyChanged("Databases");
            }
        }

        /// <summary>
        /// Re-queried on every read for the selected company, keeping databases that are not
        /// soft-deleted; returns null when no company is selected. Each read also assigns
        /// SelectedDatabase, which raises the database-dependent notifications. When the set of ids
        /// equals the previous one regardless of order, the previous collection instance is
        /// returned: old ids {3, 1} and new ids {1, 3} sort to the same sequence, so a bound list
        /// keeps its instance.
        /// </summary>
        public ObservableCollection<DatabaseModel> Databases
        {
            get
            {
                if (SelectedCompany != null)
                {
                    var authDatabase = new AuthenticationDatabaseContainer();
                    IEnumerable<ERP.Database.Authentication.Database> dbs = authDatabase.CompaniesDatabases.Where(x => x.CompanyId == SelectedCompany.Id && !x.Database.isDeleted).Select(y => y.Database).AsEnumerable();
                    var newDatabases = new ObservableCollection<DatabaseModel>(dbs.Select(database => new DatabaseModel(database)));
                    // First database whose entity is not flagged IsDeleted, or null for an empty
                    // list; every read pushes this value into SelectedDatabase.
                    ERP.Database.Authentication.Database newSelectedDatabase = newDatabases.FirstOrDefault(x => !x.Entity.IsDeleted)?.Entity;
                    SelectedDatabase = newSelectedDatabase;

                    // First read: there is nothing to compare with, so the new list becomes the
                    // cached one.
                    if (_oldDatabases == null)
                    {
                        _oldDatabases = newDatabases;
                        return newDatabases;
                    }

                    List<int> newIds = newDatabases.Select(x => x.Entity.Id).ToList();

                    List<int> oldIds = _oldDatabases.Select(x => x.Entity.Id).ToList();

                    // Sorted id lists are compared, so a different row order from the query does
                    // not count as a change.
                    if (newIds.OrderBy(x => x).SequenceEqual(oldIds.OrderBy(y => y)))
                    {
                        return _oldDatabases;
                    }

                    _oldDatabases = newDatabases;
                    return newDatabases;
                }
                return null;
            }
        }

        /// <summary>
        /// The three dependent lists are notified before _usedDatabase is updated. A getter that
        /// runs during those notifications therefore still sees the previous database and rebuilds
        /// its list against the new one.
        /// </summary>
        public ERP.Database.Authentication.Database SelectedDatabase
        {
            get
            {
                return _selectedDatabase;
            }
            set
            {
                _selectedDatabase = value;
                NotifyPropertyChanged("SelectedDatabase");
                NotifyPropertyChanged("SalesAgentComboItems");
                NotifyPropertyChanged("CommercialsComboItems");
                NotifyPropertyChanged("CustomersSearchListViewModel");

                _usedDatabase = SelectedDatabase;
            }
        }

        /// <summary>
        /// Loaded once from the shared authentication context, keeping employees that are not
        /// soft-deleted. Each key is a new EmployeeModel, and the shown text joins name and surname
        /// with a space: Name "A" and Surname "B" give "A B".
        /// </summary>
        public Dictionary<EmployeeModel, string> EmployeeComboItems
        {
            get
            {
                if (_employeeComboItems == null)
                {
                    AuthenticationDatabaseContainer authenticationDatabase = DatabaseContextManager.GetAuthentication();

                    _employeeComboItems = authenticationDatabase.Employees
                        .Where(x => x.isDeleted == false)
                        .ToDictionary(x => new EmployeeModel(x), x => x.Name + " " + x.Surname);
                }
                return _employeeComboItems;
            }
        }

        /// <summary>
        /// Rebuilt from the selected company database when nothing is cached yet, or when the
        /// selected database differs from _usedDatabase. Returns null until a database is selected.
        /// Soft-deleted agents are left out, and entries show code and description: code "S1" with
        /// description "North" gives "S1 - North".
        /// </summary>
        public Dictionary<SalesAgent, string> SalesAgentComboItems
        {
            get
            {
                if ((_salesAgentComboItems == null && this.SelectedDatabase != null) || (this.SelectedDatabase != null && this._usedDatabase != this.SelectedDatabase))
                {
                    string connectionString = DatabaseContextManager.BuildConnectionString(this.SelectedDatabase);
                    ErpDatabaseContainer localDatabase = ErpDatabaseContainer.Create(connectionString);
                    _salesAgentComboItems = localDatabase.SalesAgents
                        .Where(x => x.IsDeleted == false)
                        .ToDictionary(x => x, x => x.Code + " - " + x.Description);
                }
                return _salesAgentComboItems;
            }
        }

        /// <summary>
        /// Same rebuild rule and text format as SalesAgentComboItems, read from the Commercials
        /// table.
        /// </summary>
        public Dictionary<Commercial, string> CommercialsComboItems
        {
            get
            {
                if ((_commercialsComboItems == null && this.SelectedDatabase != null) || (this.SelectedDatabase != null && this._usedDatabase != this.SelectedDatabase))
                {
                    string connectionString = DatabaseContextManager.BuildConnectionString(this.SelectedDatabase);
                    ErpDatabaseContainer localDatabase = ErpDatabaseContainer.Create(connectionString);
                    _commercialsComboItems = localDatabase.Commercials
                        .Where(x => x.IsDeleted == false)
                        .ToDictionary(x => x, x => x.Code + " - " + x.Description);
                }
                return _commercialsComboItems;
            }
        }

        /// <summary>
        /// Same rebuild rule as the combo lists. The search list opens on the current Customer's
        /// Id, or 0 when no customer is set, and receives a context built from the selected
        /// database's connection string.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if ((_customersSearchListViewModel == null && this.SelectedDatabase != null) || (this.SelectedDatabase != null && this._usedDatabase != this.SelectedDatabase))
                {
                    string connectionString = DatabaseContextManager.BuildConnectionString(this.SelectedDatabase);
                    ErpDatabaseContainer localDatabase = ErpDatabaseContainer.Create(connectionString);


                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Customer?.Id ?? 0, localDatabase);
                }
                return _customersSearchListViewModel;
            }
        }

        /// <summary>
        /// Person chosen for the user. Each of these four setters raises its own change
        /// notification, and LoadAuthenticationEntityModel fills only the one that matches the
        /// loaded person type.
        /// </summary>
        public EmployeeModel Employee
        {
            get
            {
                return _employee;
            }
            set
            {
                _employee = value;
                NotifyPropertyChanged("Employee");
            }
        }

        public SalesAgent SalesAgent
        {
            get
            {
                return _salesAgent;
            }
            set
            {
                _salesAgent = value;
                NotifyPropertyChanged("SalesAgent");
            }
        }

        public Commercial Commercial
        {
            get
            {
                return _commercial;
            }
            set
            {
                _commercial = value;
                NotifyPropertyChanged("Commercial");
            }
        }

        public Customer Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                _customer = value;
                NotifyPropertyChanged("Customer");
            }
        }

        /// <summary>
        /// For a saved user, joins the linked person's text and the trimmed role name with " - ",
        /// skipping null and empty parts. Person text "A B" and role " Admin " give "A B - Admin",
        /// and an empty person text gives just "Admin". For an unsaved user (Id 0) it falls back to
        /// Username.
        /// </summary>
        public string FullName
        {
            get
            {
                if (this.Entity.Id != 0)
                {
                    AuthenticationEntityModel authenticationEntity = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(this.Entity.Id));

                    string[] fields = new string[]
                    {
                        authenticationEntity.PersonalInformationsString,
                        this.Entity.Role.Name?.Trim(),
                    };

                    return String.Join(" - ", fields.Where(component => component != null && component != ""));
                }
                else
                {
                    return this.Entity.Username;
                }
            }
        }

        /// <summary>
        /// Unlike FullName, this makes no Id check and adds no role name. The
        /// AuthenticationEntityModel is disposed once the string has been read.
        /// </summary>
        public string NameAndSurname
        {
            get
            {
                using (AuthenticationEntityModel authenticationEntity = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(this.Entity.Id)))
                {
                    return authenticationEntity.PersonalInformationsString;
                }
            }
        }

        /// <summary>
        /// True only when the user has a stored picture string; a generated placeholder picture
        /// does not count.
        /// </summary>
        public bool CanDeleteProfilePic
        {
            get
            {
                return this.Entity.ProfilePic != null;
            }
        }

        /// <summary>
        /// Cached after the first non-null result. A stored picture is decoded from Base64.
        /// Otherwise one is generated from the checked person type: the employee's name and
        /// surname, or the first two space-separated words of the sales agent's Description or the
        /// customer's Name1. "North Branch Office" uses "North" and "Branch", and a single word
        /// gets an empty second part. With no matching person the result is null, so the next read
        /// tries again.
        /// </summary>
        public BitmapImage ProfilePic
        {
            get
            {
                if (_profilePic == null)
                {
                    if (this.Entity.ProfilePic == null)
                    {
                        if (this.IsEmployeeRadioButtonChecked && this.Employee != null)
                        {
                            _profilePic = Images.GenerateProfilePic(this.Employee.Entity.Name, this.Employee.Entity.Surname);
                        }
                        else if (this.IsSalesAgentRadioButtonChecked && this.SalesAgent != null)
                        {
                            string[] sBttcdDescription = this.SalesAgent.Description.Split(' ');
                            _profilePic = Images.GenerateProfilePic(sBttcdDescription[0], sBttcdDescription.Length > 1 ? sBttcdDescription[1] : string.Empty);
                        }
                        else if (this.IsCustomerRadioButtonChecked && this.Customer != null)
                        {
                            string[] customerName1 = this.Customer.Name1.Split(' ');
                            _profilePic = Images.GenerateProfilePic(customerName1[0], customerName1.Length > 1 ? customerName1[1] : string.Empty);
                        }
                        else
                        {
                            _profilePic = null;
                        }
                    }
                    else
                    {
                        _profilePic = Images.ConvertFromBase64(this.Entity.ProfilePic);
                    }
                }
                return _profilePic;
            }
            set
            {
                // Assigning null clears the cache, so the next read regenerates or re-decodes the
                // picture.
                _profilePic = value;
                NotifyPropertyChanged("ProfilePic");
            }
        }

        /// <summary>
        /// Localized yes or no text chosen from the IsActive flag.
        /// </summary>
        public string IsActiveString
        {
            get
            {
                return this.Entity.IsActive ? Properties.Resources.Default_Actions_Yes_Button_Text : Properties.Resources.Default_Actions_No_Button_Text;
            }
        }
        /// <summary>
        /// Maps WMSType 0 and 1 to localized product-type labels; any other value gives an empty
        /// string.
        /// </summary>
        public string WMSTypeString
        {
            get
            {
                if (this.Entity.WMSType == 0)
                    return Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_FinishedGood;
                if (this.Entity.WMSType == 1)
                    return Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_PaperRoll;

                return String.Empty;
            }
        }
        /// <summary>
        /// Opens a fresh authentication context on each read and returns a localized label for the
        /// kind of linked person. It gives an empty string when the user has no authentication
        /// entity or the person is none of the four types. The checks are not chained with else, so
        /// if more than one matched, the last would win.
        /// </summary>
        public string UserType
        {
            get
            {
                AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
                AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                string result = string.Empty;

                if (authenticationEntity != null)
                {
                    AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);
                    if (authenticationEntityModel.PersonalInformationsEntity is Employee)
                    {
                        result = Properties.Resources.Entities_Default_Properties_Employee_Label;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is SalesAgent)
                    {
                        result = Properties.Resources.Entities_Customer_Properties_SalesAgent_Label;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Customer)
                    {
                        result = Properties.Resources.Entities_Bom_Properties_CustomerFullName_Label;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Commercial)
                    {
                        result = Properties.Resources.Entities_Customer_Properties_Commercial_Label;
                    }
                }

                authenticationDatabase.Dispose();

                return result;
            }
        }

        /// <summary>
        /// Names of companies that are both available to the current session user and linked to
        /// this model's user, joined with ";", for example "Alpha;Beta". Unlike Companies, links
        /// flagged isDeleted still count here. Returns an empty string when the user has no
        /// authentication entity.
        /// </summary>
        public string CompaniesString
        {
            get
            {
                AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
                AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                List<string> availableCompanies = new List<string>();

                if (authenticationEntity != null)
                {
                    IQueryable<CompanyAuthenticationEntity> companyAuthenticationEntities = authenticationDatabase.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == this.Entity.Id);

                    foreach (CompanyModel company in this.AvailableCompanies)
                    {
                        // Runs one Any query per available company against the still-open context,
                        // which is why the context is disposed only after the loop.
                        if (companyAuthenticationEntities.Any(x => x.CompanyId == company.Entity.Id))
                        {
                            availableCompanies.Add(company.Entity.Name);
                        }
                    }

                    authenticationDatabase.Dispose();

                    return string.Join(";", availableCompanies);
                }

                authenticationDatabase.Dispose();

                return string.Empty;
            }
        }

        /// <summary>
        /// Name for an employee, and Code for a sales agent, customer or commercial. Gives an empty
        /// string when there is no authentication entity or linked person, and uses the same fresh
        /// context and independent type checks as UserType.
        /// </summary>
        public string UserCodeOrName
        {
            get
            {
                AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
                AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                string result = string.Empty;

                if (authenticationEntity != null)
                {
                    AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);

                    if (authenticationEntityModel.PersonalInformationsEntity is Employee)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Employee).Name;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is SalesAgent)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as SalesAgent).Code;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Customer)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Customer).Code;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Commercial)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Commercial).Code;
                    }
                }

                authenticationDatabase.Dispose();

                return result;
            }
        }
        /// <summary>
        /// Surname for an employee, Description for a sales agent or commercial, and Name1 for a
        /// customer; otherwise an empty string.
        /// </summary>
        public string UserDescriptionOrSurname
        {
            get
            {
                AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
                AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                string result = string.Empty;

                if (authenticationEntity != null)
                {
                    AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);

                    if (authenticationEntityModel.PersonalInformationsEntity is Employee)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Employee).Surname;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is SalesAgent)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as SalesAgent).Description;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Customer)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Customer).Name1;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Commercial)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Commercial).Description;
                    }
                }

                authenticationDatabase.Dispose();

                return result;
            }
        }
        /// <summary>
        /// Phone number for an employee or customer. Sales agents, commercials and users without a
        /// person give an empty string.
        /// </summary>
        public string UserPhone
        {
            get
            {
                AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
                AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                string result = string.Empty;

                if (authenticationEntity != null)
                {
                    AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);

                    if (authenticationEntityModel.PersonalInformationsEntity is Employee)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Employee).PhoneNumber;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is SalesAgent)
                    {
                        result = string.Empty;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Customer)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Customer).PhoneNumber;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Commercial)
                    {
                        result = string.Empty;
                    }
                }

                authenticationDatabase.Dispose();

                return result;
            }
        }
        /// <summary>
        /// Email for an employee or customer. Other person types and users without a person give an
        /// empty string.
        /// </summary>
        public string UserMail
        {
            get
            {
                AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
                AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                string result = string.Empty;

                if (authenticationEntity != null)
                {
                    AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);

                    if (authenticationEntityModel.PersonalInformationsEntity is Employee)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Employee).Email;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is SalesAgent)
                    {
                        result = string.Empty;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Customer)
                    {
                        result = (authenticationEntityModel.PersonalInformationsEntity as Customer).Email;
                    }
                    if (authenticationEntityModel.PersonalInformationsEntity is Commercial)
                    {
                        result = string.Empty;
                    }
                }

                authenticationDatabase.Dispose();

                return result;
            }
        }

        /// <summary>
        /// Employee linked to this user, cached after the first successful lookup. For any other
        /// person type, or with no authentication entity, it stays null and each read queries
        /// again.
        /// </summary>
        public Employee ExportEmployee
        {
            get
            {
                if (_exportEmployee == null)
                {
                    AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
                    AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                    if (authenticationEntity != null)
                    {
                        AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);
                        if ((authenticationEntityModel.PersonalInformationsEntity != null) && (authenticationEntityModel.PersonalInformationsEntity is Employee))
                        {
                            _exportEmployee = authenticationEntityModel.PersonalInformationsEntity as Employee;
                        }
                    }
                }
                return _exportEmployee;
            }
        }

        /// <summary>
        /// Looks up the ComboBoxItems row whose Id equals the employee's MinCostId, in the database
        /// behind the selected connection string, and returns its Name. Returns null when no row
        /// matches and an empty string when there is no linked employee. AsEnumerable makes the
        /// Select run in memory after the filter has run in the database.
        /// </summary>
        public string EmployeeMinCost
        {
            get
            {
                if (ExportEmployee != null)
                {
                    using (var localDatabase = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return localDatabase.ComboBoxItems
                            .Where(x => x.Id == ExportEmployee.MinCostId)
                            .AsEnumerable()
                            .Select(x => x.Name)
                            .FirstOrDefault();
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same lookup as EmployeeMinCost, keyed by MaxCostId.
        /// </summary>
        public string EmployeeMaxCost
        {
            get
            {
                if (ExportEmployee != null)
                {
                    using (var localDatabase = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return localDatabase.ComboBoxItems
                            .Where(x => x.Id == ExportEmployee.MaxCostId)
                            .AsEnumerable()
                            .Select(x => x.Name)
                            .FirstOrDefault();
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same lookup as EmployeeMinCost, keyed by SilentCostId.
        /// </summary>
        public string EmployeeSilentCost
        {
            get
            {
                if (ExportEmployee != null)
                {
                    using (var localDatabase = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return localDatabase.ComboBoxItems
                            .Where(x => x.Id == ExportEmployee.SilentCostId)
                            .AsEnumerable()
                            .Select(x => x.Name)
                            .FirstOrDefault();
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Name of the company that owns the database stored on the user's authentication entity,
        /// taken from AvailableCompanies. Returns empty when there is no entity or no database.
        /// First throws InvalidOperationException if that database has no company link, or if its
        /// company is not among the session user's available companies.
        /// </summary>
        public string SelectedCompanyName
        {
            get
            {
                using (AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer())
                {
                    AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                    if (authenticationEntity != null)
                    {
                        if (authenticationEntity.Database != null)
                        {
                            return this.AvailableCompanies
                                .Where(x => x.Entity.Id == authenticationEntity.Database.CompanyDatabases.First().CompanyId)
                                .First()
                                .Entity.Name;
                        }
                    }
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Catalog name of the user's stored database, found through that database's company link
        /// among AvailableCompanies. FirstOrDefault lets a missing link or company fall through to
        /// an empty string. A matching company with no CompaniesDatabases row gives null.
        /// </summary>
        public string SelectedDatabaseCatalogName
        {
            get
            {
                using (AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer())
                {
                    AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
                    if (authenticationEntity != null)
                    {
                        if (authenticationEntity.DatabaseId.HasValue)
                        {
                            CompanyModel selectedCompany = this.AvailableCompanies
                            .Where(x => x.Entity.Id == authenticationEntity.Database.CompanyDatabases.FirstOrDefault()?.CompanyId)
                            .FirstOrDefault();
                            if (selectedCompany != null) {
                               return authenticationDatabase.CompaniesDatabases
                                    .Where(x => x.CompanyId == selectedCompany.Entity.Id && x.DatabaseId == authenticationEntity.DatabaseId)
                                    .Select(y => y.Database.CatalogName)
                                    .FirstOrDefault();
                            }
                           
                        }
                    }
                    return string.Empty;
                }
            }
        }

        #endregion Properties

        #region Constructor
        public UserModel() : base()
        {
        }

        public UserModel(int userId, ErpDatabaseContainer dbContext) : base(userId, dbContext)
        {
        }

        public UserModel(int userId, ErpDatabaseContainer dbContext, List<string> includes) : base(userId, dbContext, includes)
        {
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor above, so only an
        /// explicit null reaches this fallback to a new User.
        /// </summary>
        public UserModel(User entity = null) : base(entity ?? new User())
        {
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Reads this user's authentication entity and prepares the form for the linked person
        /// type. It sets the person property and RadioButtonSelectedIndex, checks and enables that
        /// type's radio button while disabling the other three, and sets IsChecked on each
        /// available company the user is linked to. Without an entity, the form is set up for a new
        /// employee with all four types enabled. The context opened here is disposed at the end.
        /// </summary>
        public void LoadAuthenticationEntityModel()
        {
            AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer();
            AuthenticationEntity authenticationEntity = authenticationDatabase.AuthenticationEntities.Where(x => x.UserId == this.Entity.Id).FirstOrDefault();
            if (authenticationEntity != null)
            {
                AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);
                if (authenticationEntityModel.PersonalInformationsEntity is Employee)
                {
                    this.Employee = new EmployeeModel(authenticationEntityModel.PersonalInformationsEntity as Employee);
                    this.RadioButtonSelectedIndex = 0;
                    this.IsEmployeeRadioButtonChecked = true;
                    this.IsEmployeeRadioButtonEnabled = true;
                    this.IsCustomerRadioButtonEnabled = false;
                    this.IsSalesAgentRadioButtonEnabled = false;
                    this.IsCommercialRadioButtonEnabled = false;

                    // Employee links skip soft-deleted rows, and no company or database is
                    // selected afterwards. The other three branches count every link and also
                    // restore the stored company and database.
                    var availableCompanies = authenticationDatabase.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == this.Entity.Id && !x.isDeleted);
                    foreach (CompanyModel company in this.AvailableCompanies)
                    {
                        if (availableCompanies.Any(x => x.CompanyId == company.Entity.Id))
                        {
                            company.IsChecked = true;
                        }
                    }
                }
                else if (authenticationEntityModel.PersonalInformationsEntity is SalesAgent)
                {
                    this.SalesAgent = authenticationEntityModel.PersonalInformationsEntity as SalesAgent;
                    this.RadioButtonSelectedIndex = 1;
                    this.IsSalesAgentRadioButtonChecked = true;
                    this.IsSalesAgentRadioButtonEnabled = true;
                    this.IsEmployeeRadioButtonEnabled = false;
                    this.IsCustomerRadioButtonEnabled = false;
                    this.IsCommercialRadioButtonEnabled = false;

                    var availableCompanies = authenticationDatabase.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == this.Entity.Id);
                    foreach (CompanyModel company in this.AvailableCompanies)
                    {
                        if (availableCompanies.Any(x => x.CompanyId == company.Entity.Id))
                        {
                            company.IsChecked = true;
                        }
                    }

                    // Company that owns the user's stored database. This fails if the user has no
                    // database, if the database has no company link, or if that company is not in
                    // AvailableCompanies.
                    this.SelectedCompany = this.AvailableCompanies
                        .Where(x => x.Entity.Id == authenticationEntity.Database.CompanyDatabases.First().CompanyId)
                        .First()
                        .Entity;
                    // Must follow SelectedCompany: reading Databases resets SelectedDatabase to
                    // the company's first database, and this assignment then replaces it with the
                    // stored one. Swapping the two steps would leave the first database selected.
                    // First throws if the stored database is soft-deleted or not linked to the
                    // company.
                    this.SelectedDatabase = this.Databases
                        .Where(x => x.Entity.Id == authenticationEntity.DatabaseId)
                        .First()
                        .Entity;
                }
                else if (authenticationEntityModel.PersonalInformationsEntity is Customer)
                {
                    this.Customer = authenticationEntityModel.PersonalInformationsEntity as Customer;
                    this.RadioButtonSelectedIndex = 2;
                    this.IsCustomerRadioButtonChecked = true;
                    this.IsCustomerRadioButtonEnabled = true;
                    this.IsEmployeeRadioButtonEnabled = false;
                    this.IsSalesAgentRadioButtonEnabled = false;
                    this.IsCommercialRadioButtonEnabled = false;

                    var availableCompanies = authenticationDatabase.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == this.Entity.Id);
                    foreach (CompanyModel company in this.AvailableCompanies)
                    {
                        if (availableCompanies.Any(x => x.CompanyId == company.Entity.Id))
                        {
                            company.IsChecked = true;
                        }
                    }

                    this.SelectedCompany = this.AvailableCompanies
                        .Where(x => x.Entity.Id == authenticationEntity.Database.CompanyDatabases.First().CompanyId)
                        .First()
                        .Entity;
                    // Same order rule as in the sales agent branch: company first, then the stored
                    // database.
                    this.SelectedDatabase = this.Databases
                        .Where(x => x.Entity.Id == authenticationEntity.DatabaseId)
                        .First()
                        .Entity;
                }
                else if (authenticationEntityModel.PersonalInformationsEntity is Commercial)
                {
                    this.Commercial = authenticationEntityModel.PersonalInformationsEntity as Commercial;
                    this.RadioButtonSelectedIndex = 3;
                    this.IsCommercialRadioButtonChecked = true;
                    this.IsCommercialRadioButtonEnabled = true;
                    this.IsEmployeeRadioButtonEnabled = false;
                    this.IsSalesAgentRadioButtonEnabled = false;
                    this.IsCustomerRadioButtonEnabled = false;

                    var availableCompanies = authenticationDatabase.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == this.Entity.Id);
                    foreach (CompanyModel company in this.AvailableCompanies)
                    {
                        if (availableCompanies.Any(x => x.CompanyId == company.Entity.Id))
                        {
                            company.IsChecked = true;
                        }
                    }


                    this.SelectedCompany = this.AvailableCompanies
                        .Where(x => x.Entity.Id == authenticationEntity.Database.CompanyDatabases.First().CompanyId)
                        .First()
                        .Entity;
                    // Same order rule again: reading Databases resets the selection, so the stored
                    // database is assigned last.
                    this.SelectedDatabase = this.Databases
                        .Where(x => x.Entity.Id == authenticationEntity.DatabaseId)
                        .First()
                        .Entity;
                }
            }
            else
            {
                // No authentication entity yet: start with a blank employee with a pre-filled
                // phone number, and let every person type be chosen.
                this.Employee = new EmployeeModel(new Employee { PhoneNumber = "+39" });
                this.RadioButtonSelectedIndex = 0;
                this.IsEmployeeRadioButtonChecked = true;
                this.IsEmployeeRadioButtonEnabled = true;
                this.IsCustomerRadioButtonEnabled = true;
                this.IsSalesAgentRadioButtonEnabled = true;
                this.IsCommercialRadioButtonEnabled = true;
            }
            authenticationDatabase.Dispose();
        }

        private bool CanChangeRadioButtonSelectedIndex()
        {
            return true;
        }

        /// <summary>
        /// Switching type replaces any employee being edited with a blank one that has the
        /// pre-filled phone number, and clears every company check mark. The other person
        /// properties and the checked flags are left as they were.
        /// </summary>
        private void ChangeRadioButtonSelectedIndex(object param)
        {
            this.RadioButtonSelectedIndex = int.Parse(param.ToString());
            this.Employee = new EmployeeModel(new Employee { PhoneNumber = "+39" });
            foreach (CompanyModel company in this.AvailableCompanies)
            {
                company.IsChecked = false;
            }
        }

        private bool CanSwitchToExistingEmployee()
        {
            return true;
        }

        /// <summary>
        /// Parses the flag, then replaces Employee with a blank one; only a new employee (flag
        /// false) gets the pre-filled phone number.
        /// </summary>
        private void SwitchToExistingEmployee(object param)
        {
            this.ExistingEmployee = bool.Parse(param.ToString());
            Employee tempEmployee = new Employee();

            if (!this.ExistingEmployee)
            {
                tempEmployee.PhoneNumber = "+39";
            }

            this.Employee = new EmployeeModel(tempEmployee);
        }

        /// <summary>
        /// True when the user is new, or when either password box differs from an empty
        /// SecureString according to Security.IsEqualTo. Editing an existing user with both boxes
        /// blank therefore gives false. The argument must be a UserModel, because anything else
        /// becomes null after the as cast.
        /// </summary>
        private bool _shouldApplyPasswordStrengthValidationRules(IModel<User, IGenericTable<ITableField>> model)
        {
            UserModel user = model as UserModel;

            return user.Entity.IsNew || !Security.IsEqualTo(user.SecurePassword, new SecureString()) || !Security.IsEqualTo(user.ConfirmSecurePassword, new SecureString());
        }

        /// <summary>
        /// Reads from the authentication database, not from an ERP context, and applies each
        /// include path by name. AsNoTracking returns a detached User, or null when the id is not
        /// found.
        /// </summary>
        public override User GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer())
            {
                IQueryable<User> query = authenticationDatabase.Users;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query before the using block disposes the context; returning the bare
        /// query would fail on later enumeration because its context would already be gone.
        /// </summary>
        public override IEnumerable<User> GetEntities(Expression<Func<User, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer())
            {
                IQueryable<User> query = authenticationDatabase.Users;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Deletes by the entity's own Id; see the overload below for the order of removals.
        /// </summary>
        public bool Delete(AuthenticationDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Requires the user row to exist, since First throws otherwise. A linked person with no
        /// DatabaseId is deleted as an employee first, which needs TableRecordId to have a value,
        /// and a false result stops before anything is removed. Links, the authentication entity
        /// and the user are then removed in that order. One SaveChanges call saves them all and
        /// returns true when at least one row changed.
        /// </summary>
        public bool Delete(int id, AuthenticationDatabaseContainer dbContext)
        {
            User user = dbContext.Users.Where(x => x.Id == id).First();
            AuthenticationEntity entity = dbContext.AuthenticationEntities.Include("CompanyAuthenticationEntities").Where(x => x.UserId == id).FirstOrDefault();

            if (entity != null && entity.DatabaseId == null)
            {
                EmployeeModel employeeModel = new EmployeeModel(entity.TableRecordId.Value, dbContext);
                bool resultEmployee = employeeModel.Delete(dbContext);
                if (!resultEmployee)
                {
                    return false;
                }
            }

            // ToList takes a copy, so the loop does not walk the navigation collection while its
            // entities are being removed; a null entity gives an empty list.
            foreach (CompanyAuthenticationEntity companyAuthenticationEntity in entity?.CompanyAuthenticationEntities.ToList() ?? new List<CompanyAuthenticationEntity>())
            {
                dbContext.CompaniesAuthenticationEntities.Remove(companyAuthenticationEntity);
            }

            if (entity != null)
            {
                dbContext.AuthenticationEntities.Remove(entity);
            }
            dbContext.Users.Remove(user);

            int result = dbContext.SaveChanges();
            if (result > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks up the state of this.Entity in a newly opened authentication context and returns
        /// true only when that context reports Modified.
        /// </summary>
        public override bool IsEdited(ErpDatabaseContainer dbContext)
        {
            using (AuthenticationDatabaseContainer authenticationDatabase = new AuthenticationDatabaseContainer())
            {
                EntityState state = authenticationDatabase.Entry(this.Entity).State;
                if (state == EntityState.Modified)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Users support neither attachments nor notes, so this flag and the next both return
        /// false.
        /// </summary>
        public override bool AreAttachmentsSupported
        {
            get { return false; }
        }

        public override bool AreNotesSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Creates the UserValidator on first use, then lets the base class run it.
        /// </summary>
        public override bool Validate()
        {
            if (this.Validator == null)
            {
                this.Validator = new UserValidator();
            }
            return base.Validate();
        }

        #endregion Methods
    }
}
