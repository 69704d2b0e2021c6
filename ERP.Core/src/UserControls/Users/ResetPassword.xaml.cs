/*
 * Shows the reset-password view, passing the given password and salt unchanged to a new view model
 * that becomes the data context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.Users;

namespace ERP.Core.UserControls.Users
{
	/// <summary>
	/// Lógica de interacción para ResetPassword.xaml
	/// </summary>
	public partial class ResetPassword : UserControl
	{
		public ResetPassword(string password, string salt)
		{
			this.DataContext = new ResetPasswordViewModel(password, salt);
			InitializeComponent();
		}
	}
}
