/*
 * Holds a username together with access_token and refresh_token strings, plus an _id.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class UserObjectModel : IObjectModel
    {

        #region Constructors


        public UserObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        [DefaultValue(0)]
        public string _id { get; set; }
        /// <summary>
        /// Both token strings are plain settable properties, and nothing here tracks their expiry
        /// or refreshes them.
        /// </summary>
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string username { get; set; }


        #endregion Properties

    }
}
