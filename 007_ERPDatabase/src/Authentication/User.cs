using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class User : BaseEntity
    {
        private string _email;
        private int? _employeeId;
        private bool _isActive;
        private int _loginAttempts;
        private string _password;
        private int _passwordChanges;
        private string _profilePic;
        private int _roleId;
        private string _salt;
        private string _username;
        private int _wMSType;
        private bool _isDeleted;

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value, nameof(Email)); }
        }

        public int? EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value, nameof(EmployeeId)); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, nameof(IsActive)); }
        }

        public int LoginAttempts
        {
            get { return _loginAttempts; }
            set { SetProperty(ref _loginAttempts, value, nameof(LoginAttempts)); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value, nameof(Password)); }
        }

        public int PasswordChanges
        {
            get { return _passwordChanges; }
            set { SetProperty(ref _passwordChanges, value, nameof(PasswordChanges)); }
        }

        public string ProfilePic
        {
            get { return _profilePic; }
            set { SetProperty(ref _profilePic, value, nameof(ProfilePic)); }
        }

        public int RoleId
        {
            get { return _roleId; }
            set { SetProperty(ref _roleId, value, nameof(RoleId)); }
        }

        public string Salt
        {
            get { return _salt; }
            set { SetProperty(ref _salt, value, nameof(Salt)); }
        }

        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value, nameof(Username)); }
        }

        public int WMSType
        {
            get { return _wMSType; }
            set { SetProperty(ref _wMSType, value, nameof(WMSType)); }
        }

        public bool isDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, nameof(isDeleted)); }
        }

        /// <summary>
        /// The same deleted flag under the base entity's name; queries name it isDeleted.
        /// </summary>
        public override bool IsDeleted { get => isDeleted; set => isDeleted = value; }

        public virtual Employee Employee { get; set; }
        public virtual Role Role { get; set; }
    }
}
