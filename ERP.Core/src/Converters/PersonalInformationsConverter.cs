/*
 * Turns a user id into display text. It first asks the session for an authentication entity and
 * uses its personal-information string, then falls back to the username stored in the
 * authentication database. It yields an empty string when neither is found or the id is null or 0.
 */
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ERP.Core.Converters
{
    public class PersonalInformationsConverter : IValueConverter
    {
        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && (int)value != 0)
            {
                AuthenticationEntity authenticationEntity = SessionHandler.GetAuthenticationEntity((int)value);
                if (authenticationEntity != null)
                {
                    return new AuthenticationEntityModel(authenticationEntity).PersonalInformationsString;
                }

                // Reached only when the session has no entity for this id; a user missing here
                // also gives an empty string.
                User user = DatabaseContextManager.GetAuthentication().Users.Where(x => x.Id == (int)value).FirstOrDefault();
                if (user != null)
                {
                    return user.Username;
                }
                return "";
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new object();
        }

        #endregion
    }
}
