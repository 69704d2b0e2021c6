using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.Users
{
    /// <summary>
    /// The reset password screen: the user's stored password and the salt it was made with.
    /// </summary>
    public class ResetPasswordViewModel : BaseViewModel
    {
        public string Password { get; }
        public string Salt { get; }

        public ResetPasswordViewModel(string password, string salt) : base(true)
        {
            Password = password;
            Salt = salt;
        }
    }
}
