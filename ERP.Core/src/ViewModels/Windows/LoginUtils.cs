/*
 * Static helpers for the login flow: checking a username and secure password against the
 * authentication database, choosing the address outgoing mail is sent from, and saving or deleting
 * the remembered credential in the Windows Credential Manager.
 */
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Utilities.Network;
using Meziantou.Framework.Win32;
using System.Data.Entity;
using System.Security;

namespace ERP.Core.ViewModels.Windows
{
    public class LoginUtils
    {
        public static bool TryLogin(AuthenticationDatabaseContainer dbContext, string username, SecureString securePassword, out UserModel loggedUserModel)
        {
            // A null user means the credentials were rejected, so the out model is set to null and
            // false is returned.
            User user = Authentication.Authenticate(username, securePassword, dbContext);

            if (user != null)
            {
                loggedUserModel = new UserModel(user);
                
                return true;
            }

            loggedUserModel = null;

            return false;
        }

        public static void UpdateMailSender(UserModel userModel)
        {
            userModel.LoadAuthenticationEntityModel();
            if(App.MailSender != null)
            {
                if(userModel.Employee != null)
                {
                    // The employee's own email is used only if it passes validation, otherwise the
                    // configured MailSettings.Sender value; an employee takes precedence over a
                    // sales agent, and with neither the sender stays unchanged.
                    App.MailSender.SetSenderAddress(NetworkUtilities.IsValidEmail(userModel.Employee.Entity.Email) ? userModel.Employee.Entity.Email : AppSettings.GetValue("MailSettings.Sender"));
                }
                else if(userModel.SalesAgent != null)
                {
                    App.MailSender.SetSenderAddress(NetworkUtilities.IsValidEmail(userModel.SalesAgent.Email) ? userModel.SalesAgent.Email : AppSettings.GetValue("MailSettings.Sender"));
                }
            }
        }

        public static void StoreLogin(string username, string password ,string catalogName)
        {
            try
            {
                // Written under one fixed target name that Logout also deletes, with local-machine
                // persistence; any exception from the credential store is caught and discarded.
                CredentialManager.WriteCredential("Jalvovik", username, password, catalogName, CredentialPersistence.LocalMachine);
            }
            catch 
            {
                // Do nothing !
            }
        }

        public static void Logout()
        {
            try
            {
                CredentialManager.DeleteCredential("Jalvovik");
            }
            catch
            {
                // Do nothing !
            }
        }
    }
}
