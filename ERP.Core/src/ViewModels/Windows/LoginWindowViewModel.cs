using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Windows;
using Meziantou.Framework.Win32;
using AuthDatabase = ERP.Database.Authentication.Database;

namespace ERP.Core.ViewModels.Windows
{
    /// <summary>
    /// The login window: the company database is chosen among those of the authentication
    /// database, then the user signs in; on success the session starts and the main window
    /// replaces the login window. "Remember me" keeps the credential in the Windows credential
    /// store, where <see cref="AutoLogin"/> finds it at the next start.
    /// </summary>
    public class LoginWindowViewModel : BaseViewModel
    {
        private readonly Action _clearPassword;
        private SecureString _password;
        private string _username;
        private bool _rememberMe;
        private bool _loginFailed;
        private List<AuthDatabase> _databases;
        private AuthDatabase _selectedDatabase;
        private DelegateCommand _loginCommand;

        public LoginWindowViewModel(Action clearPassword) : base(false)
        {
            _clearPassword = clearPassword;
        }

        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                NotifyPropertyChanged(nameof(Username));
            }
        }

        public bool RememberMe
        {
            get { return _rememberMe; }
            set
            {
                _rememberMe = value;
                NotifyPropertyChanged(nameof(RememberMe));
            }
        }

        /// <summary>
        /// True after credentials that did not sign in, until the next attempt.
        /// </summary>
        public bool LoginFailed
        {
            get { return _loginFailed; }
            set
            {
                _loginFailed = value;
                NotifyPropertyChanged(nameof(LoginFailed));
            }
        }

        /// <summary>
        /// The company databases of the authentication database.
        /// </summary>
        public List<AuthDatabase> Databases
        {
            get
            {
                if (_databases == null)
                    _databases = GetDatabases(DatabaseContextManager.GetAuthentication());
                return _databases;
            }
        }

        public AuthDatabase SelectedDatabase
        {
            get
            {
                if (_selectedDatabase == null)
                {
                    string key = DatabaseContextManager.ConnectionStringsManager.SelectedDatabaseKey;
                    _selectedDatabase = Databases.FirstOrDefault(x => x.CatalogName == key) ?? Databases.FirstOrDefault();
                }
                return _selectedDatabase;
            }
            set
            {
                _selectedDatabase = value;
                NotifyPropertyChanged(nameof(SelectedDatabase));
            }
        }

        public DelegateCommand LoginCommand => _loginCommand ?? (_loginCommand = new DelegateCommand(param => Login(), param => CanLogin()));

        /// <summary>
        /// PasswordBox.Password cannot be bound: the window hands the box over on every change.
        /// </summary>
        public void SetPassword(PasswordBox passwordBox)
        {
            _password = passwordBox.SecurePassword;
            LoginCommand.RaiseCanExecuteChanged();
        }

        public bool CanLogin()
        {
            return SelectedDatabase != null && !string.IsNullOrEmpty(Username) && _password != null && _password.Length > 0;
        }

        public void Login()
        {
            LoginFailed = false;
            if (!TryStartSession(SelectedDatabase, Username, _password))
            {
                LoginFailed = true;
                _clearPassword?.Invoke();
                return;
            }

            if (RememberMe)
                LoginUtils.StoreLogin(Username, new NetworkCredential(string.Empty, _password).Password, SelectedDatabase.CatalogName);

            CurrentWindow.SwitchToWindow(new MainWindow());
        }

        /// <summary>
        /// Signs in with the credential kept by a former "remember me"; the catalog it was kept
        /// for is selected again. False when none is kept or it no longer signs in.
        /// </summary>
        public static bool AutoLogin()
        {
            try
            {
                Credential credential = CredentialManager.ReadCredential("Jalvovik");
                if (credential == null || string.IsNullOrEmpty(credential.UserName))
                    return false;

                AuthDatabase database = GetDatabases(DatabaseContextManager.GetAuthentication())
                    .FirstOrDefault(x => x.CatalogName == credential.Comment);
                if (database == null)
                    return false;

                using (var password = new NetworkCredential(string.Empty, credential.Password).SecurePassword)
                {
                    return TryStartSession(database, credential.UserName, password);
                }
            }
            catch (Exception)
            {
                // No credential store, no authentication database: the login window asks.
                return false;
            }
        }

        /// <summary>
        /// Selects the database, authenticates the user and opens the session.
        /// </summary>
        public static bool TryStartSession(AuthDatabase database, string username, SecureString password)
        {
            if (database == null)
                return false;

            DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = database;

            if (!LoginUtils.TryLogin(DatabaseContextManager.GetAuthentication(), username, password, out UserModel userModel))
                return false;

            SessionHandler.Start(userModel.Entity.Id);
            if (App.MailSender == null && ServiceMailHelper.TryGetServiceMailService(out MailSender mailSender))
                App.MailSender = mailSender;
            LoginUtils.UpdateMailSender(userModel);
            return true;
        }

        public static List<AuthDatabase> GetDatabases(AuthenticationDatabaseContainer authentication)
        {
            return authentication.Databases.Where(x => !x.isDeleted).OrderBy(x => x.CatalogName).ToList();
        }
    }
}
