/*
 * Supplies the data for a form that adds a purchase limit. It offers two lookups for combo boxes:
 * a fixed map from limit period to localized label, and a map from user id to username. It also
 * offers a save that reports success. Both maps are built on first read and then cached in fields
 * for the life of the view model. SaveAsync returns true exactly when Model.Save, given this view
 * model's DbContext, returns a non-null result.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using Infralution.Localization.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class PurchaseLimitAddViewModel : BaseAddViewModel<PurchaseLimitModel, PurchaseLimit>
    {
        #region Private Properties

        /// <summary>
        /// Stays null until the matching property is first read.
        /// </summary>
        private Dictionary<PurchaseLimitType, string> _purchaseLimitTypesComboItems;
        private Dictionary<int, string> _userComboItems;
        #endregion Private Properties

        #region Public Properties

        public Dictionary<PurchaseLimitType, string> PurchaseLimitTypesComboItems
        {
            get
            {
                // Built only on first access; every later read returns the same dictionary
                // instance.
                if (_purchaseLimitTypesComboItems == null)
                {
                    _purchaseLimitTypesComboItems = new Dictionary<PurchaseLimitType, string>();
                    // Exactly three periods are offered, Daily, Monthly and Yearly, each labelled
                    // from Resources.
                    _purchaseLimitTypesComboItems.Add(PurchaseLimitType.Daily, Resources.PurchaseLimitType_Daily);
                    _purchaseLimitTypesComboItems.Add(PurchaseLimitType.Monthly, Resources.PurchaseLimitType_Monthly);
                    _purchaseLimitTypesComboItems.Add(PurchaseLimitType.Yearly, Resources.PurchaseLimitType_Yearly);
                }
                return _purchaseLimitTypesComboItems;
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the query is fully read before
                    // UserModel is disposed.
                    using (var model = new UserModel())
                    {
                        // Only users whose isDeleted is false are included, with "Role" passed as
                        // the related data list. A null Username becomes an empty string, and a
                        // repeated Id would make ToDictionary throw.
                        _userComboItems = model.GetEntities(x => !x.isDeleted, new List<string>() { "Role" })
                    .Select(x => new { Key = x.Id, Value = x.Username ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }
        #endregion Public Properties

        #region Constructors

        //-----------------------  Constructors   
        public PurchaseLimitAddViewModel(IEditableListViewModel<PurchaseLimitModel, PurchaseLimit> editableListViewModel, PurchaseLimitModel entityModel) : base(editableListViewModel, entityModel) { }
        #endregion Constructors

        #region Public - Event Handlers

        //-----------------------  Public - Event Handlers

        public async override Task<bool> SaveAsync()
        {
            // Success is judged only by whether Save returned an object.
            var purchaseLimit = Model.Save(DbContext);
            if (purchaseLimit != null)
            {
                return true;
            }
            return false;
        }

        #endregion Public - Event Handlers
    }
}
