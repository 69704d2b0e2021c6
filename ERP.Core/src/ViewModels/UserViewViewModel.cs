/*
 * Shows one user together with that user's sessions, collected from every database of every
 * company in the model's AvailableCompanies. Sessions is recomputed on each read by opening a
 * separate context per company database. IsOnline picks whether only online sessions or all of
 * them are returned. Setting IsOnline also notifies Sessions, so bound views read it again.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class UserViewViewModel : BaseViewViewModel<UserModel, ERP.Database.Authentication.User>
    {
        #region Fields

        private bool _isOnline;
        private bool _canEditCompaniesDatabases;

        #endregion Fields

        #region Properties

        // IsOnline
        public bool IsOnline
        {
            get
            {
                return this._isOnline;
            }
            set
            {
                this._isOnline = value;
                this.NotifyPropertyChanged("IsOnline");
                this.NotifyPropertyChanged("Sessions");
            }
        }

        // Sessions
        public List<SessionModel> Sessions
        {
            get
            {
                // Example: two companies with one and two databases open three contexts in turn,
                // each queried for sessions whose UserId matches this user.
                var sessions = new List<SessionModel>();
                foreach (var company in this.Model.AvailableCompanies)
                {
                    foreach (var companyDatabase in company.Entity.CompanyDatabases)
                    {
                        var connectionStrings = Domain.DatabaseContextManager.BuildConnectionString(companyDatabase.Database);
                        var ctx = ErpDatabaseContainer.Create(connectionStrings);
                        IEnumerable<Session> queryResult;
                        if (this.IsOnline)
                        {
                            queryResult = ctx.Sessions.Where(x => x.UserId == this.Model.Entity.Id && x.IsOnline == true);
                        }
                        else
                        {
                            queryResult = ctx.Sessions.Where(x => x.UserId == this.Model.Entity.Id);
                        }
                        // The query is enumerated here, before ctx.Dispose runs below, so every
                        // session is read while its context is open. Each session is labelled with
                        // the company name, " - " and the database key.
                        foreach (var session in queryResult)
                        {
                            var sessionModel = new SessionModel(session);
                            sessionModel.DatabaseKey = companyDatabase.Company.Name + " - " + companyDatabase.Database.Key;
                            sessions.Add(sessionModel);
                        }

                        ctx.Dispose();
                    }
                }
                return sessions;
            }
        }

        // CanEditCompaniesDatabases
        public bool CanEditCompaniesDatabases
        {
            get
            {
                return this._canEditCompaniesDatabases;
            }
            set
            {
                this._canEditCompaniesDatabases = value;
                this.NotifyPropertyChanged("CanEditCompaniesDatabases");
            }
        }

        #endregion Properties

        #region Constructors

        // Main Constructor
        public UserViewViewModel(IEditableListViewModel<UserModel, ERP.Database.Authentication.User> editableListViewModel, UserModel model) : this(editableListViewModel, model, false)
        {
        }

        // Main Constructor
        public UserViewViewModel(IEditableListViewModel<UserModel, ERP.Database.Authentication.User> editableListViewModel, UserModel model, bool canEditCompaniesDatabases = true) : base(editableListViewModel, model)
        {
            // A call with only two arguments binds to the two-parameter constructor above, which
            // passes false. The default of true is therefore never used, and true applies only
            // when it is passed explicitly.
            this.IsOnline = true;
            this.CanEditCompaniesDatabases = canEditCompaniesDatabases;
            // Loads the authentication data before the check below reads Model.Employee. If there
            // is no employee or its Id is 0, a blank employee is attached, index 0 and the
            // employee option are selected, and all three role options are enabled.
            this.Model.LoadAuthenticationEntityModel();
            if (this.Model.Employee == null || this.Model.Employee.Entity.Id == 0)
            {
                this.Model.Employee = new EmployeeModel(new ERP.Database.Authentication.Employee());
                this.Model.RadioButtonSelectedIndex = 0;
                this.Model.IsEmployeeRadioButtonChecked = true;

                this.Model.IsEmployeeRadioButtonEnabled = true;
                this.Model.IsCustomerRadioButtonEnabled = true;
                this.Model.IsSalesAgentRadioButtonEnabled = true;
            }
        }

        #endregion Constructors
    }
}
