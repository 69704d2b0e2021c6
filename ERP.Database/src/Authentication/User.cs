/*
 * Holds one user account's sign-in data as settable properties: e-mail, username, password and
 * salt strings, profile picture text, a role and an optional employee link, an active flag, two
 * counters, a WMS type and a soft-delete flag. Nothing here computes or checks these values; each
 * setter only stores its value through BaseEntity.SetProperty.
 */
using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// A user account: name, e-mail, password hash and salt, role, employee and sign-in counts.
    /// </summary>
    public class User : BaseEntity
    {
        private string _email;
        /// <summary>
        /// Nullable, so an account may exist without an employee; EmployeeId and the Employee
        /// navigation are separate properties, and setting one does not update the other in this
        /// class.
        /// </summary>
        private int? _employeeId;
        private bool _isActive;
        /// <summary>
        /// Both counters are plain ints that start at 0 on a new user; no code here increments or
        /// resets them.
        /// </summary>
        private int _loginAttempts;
        private string _password;
        private int _passwordChanges;
        private string _profilePic;
        /// <summary>
        /// Non-nullable, unlike EmployeeId: RoleId reads 0 on a new user until a role is assigned.
        /// </summary>
        private int _roleId;
        private string _salt;
        private string _username;
        private int _wMSType;
        /// <summary>
        /// Shared by isDeleted and the IsDeleted override, so both always report the same value.
        /// </summary>
        private bool _isDeleted;

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public int? EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        public int LoginAttempts
        {
            get { return _loginAttempts; }
            set { SetProperty(ref _loginAttempts, value); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        public int PasswordChanges
        {
            get { return _passwordChanges; }
            set { SetProperty(ref _passwordChanges, value); }
        }

        public string ProfilePic
        {
            get { return _profilePic; }
            set { SetProperty(ref _profilePic, value); }
        }

        public int RoleId
        {
            get { return _roleId; }
            set { SetProperty(ref _roleId, value); }
        }

        public string Salt
        {
            get { return _salt; }
            set { SetProperty(ref _salt, value); }
        }

        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }

        public int WMSType
        {
            get { return _wMSType; }
            set { SetProperty(ref _wMSType, value); }
        }

        public bool isDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        /// <summary>
        /// The same deleted flag under the base entity's name; queries name it isDeleted.
        /// </summary>
        public override bool IsDeleted { get => isDeleted; set => isDeleted = value; }

        public virtual Employee Employee { get; set; }
        public virtual Role Role { get; set; }
    }
}
