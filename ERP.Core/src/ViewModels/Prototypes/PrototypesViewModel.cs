/*
 * Sends prototype workflow notifications and supplies lookup data for the prototype list's
 * advanced filter. Most notification methods open their own database context from the selected
 * connection string and load the prototype by id. They then pick recipients: sales or tech role
 * members read from the authentication database, the customer's commercials, the applicant, or
 * validation-rule users chosen by sequence. NotificationManager is called once per recipient, with
 * the current session user as sender. The filter view model builds its search lists and combo
 * dictionaries on first access and keeps them for its lifetime.
 */
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Notification;
using ERP.Domain.Utilities.MathExtensions;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace ERP.Core.ViewModels.Prototypes
{
    /// <summary>
    /// Holds no state; every method is static and reads SessionHandler.CurrentSession.UserId as the
    /// sender of each notification it sends.
    /// </summary>
    public class PrototypeNotifications
    {
        /// <summary>
        /// Role names are read from app settings on every access rather than cached. A null or
        /// empty value turns off that department's broadcast, because the lookups below then return
        /// an empty list without touching the database.
        /// </summary>
        private static string _techDepartmentRoleName => AppSettings.GetValue("Notifications.TechDepartmentRoleName");
        private static string _salesDepartmentRoleName => AppSettings.GetValue("Notifications.SalesDepartmentRoleName");

        /// <summary>
        /// Returns ids of non-deleted users whose role name equals the configured sales role. A new
        /// authentication context is opened and disposed on each call, so every notification method
        /// queries it afresh.
        /// </summary>
        private static List<int> _getSalesDepartmentUsers()
        {
            if (string.IsNullOrEmpty(_salesDepartmentRoleName))
            {
                return new List<int>();
            }

            using (var am = new Database.Authentication.AuthenticationDatabaseContainer())
            {
                return am.Users.Where(x => !x.isDeleted && x.Role.Name == _salesDepartmentRoleName).Select(x => x.Id).ToList();
            }
        }

        /// <summary>
        /// Same lookup as the sales variant, keyed on the tech role name instead.
        /// </summary>
        private static List<int> _getTechDepartmentUsers()
        {
            if (string.IsNullOrEmpty(_techDepartmentRoleName))
            {
                return new List<int>();
            }

            using (var am = new Database.Authentication.AuthenticationDatabaseContainer())
            {
                return am.Users.Where(x => !x.isDeleted && x.Role.Name == _techDepartmentRoleName).Select(x => x.Id).ToList();
            }
        }

        /// <summary>
        /// Only sales-role users are notified, and the prototype is not read from the database. The
        /// body is formatted with code, while prototypeId and prototypeCode are passed separately,
        /// so the caller must supply values that match each other.
        /// </summary>
        public static void SendIsConcluded(string code, int prototypeId, string prototypeCode)
        {
            foreach (var userSales in _getSalesDepartmentUsers())
            {

                NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userSales, Properties.Resources.Prototype_Notifications_SendIsConcluded_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendIsConcluded_Body, code), NotificationActionType.Action, prototypeId, prototypeCode, false, true);
            }
        }

        /// <summary>
        /// Notifies the customer's commercials and then every sales-role user about a new BOM.
        /// Recipients are not de-duplicated: if Commercial and Commercial2 both map to user 7, or
        /// user 7 is also in the sales role, user 7 receives more than one notification.
        /// </summary>
        public static void SendBomCreated(int prototypeId, string bomCode)
        {
            var connectionString = Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

            using (var db = new Database.ErpDatabaseContainer(connectionString))
            {
                var prototype = db.Prototypes.Where(x => x.Id == prototypeId).FirstOrDefault();
                if (prototype != null)
                {
                    // The three commercial slots are eagerly loaded so their UserId can be read
                    // after the query. First() throws if no customer row matches the prototype's
                    // CustomerId.
                    var c = db.Customers
                    .Where(x => x.Id == prototype.CustomerId)
                    .Include(x => x.Commercial)
                    .Include(x => x.Commercial2)
                    .Include(x => x.Commercial3)
                    .First();

                    var userIds = new List<int>();
                    // A slot counts only when both its foreign key and the linked commercial's
                    // UserId are non-null and non-zero. The id is checked first so Commercial is
                    // not dereferenced for an empty slot.
                    if (!c.CommercialId.IsNullOrZero() && !c.Commercial.UserId.IsNullOrZero())
                        userIds.Add(c.Commercial.UserId.Value);
                    if (!c.Commercial2Id.IsNullOrZero() && !c.Commercial2.UserId.IsNullOrZero())
                        userIds.Add(c.Commercial2.UserId.Value);
                    if (!c.Commercial3Id.IsNullOrZero() && !c.Commercial3.UserId.IsNullOrZero())
                        userIds.Add(c.Commercial3.UserId.Value);

                    foreach (var userId in userIds)
                    {
                        NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userId, Properties.Resources.Prototype_Notifications_SendBomCreated_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendBomCreated_Body, prototype.Code, bomCode), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                    }
                }
                foreach (var userSales in _getSalesDepartmentUsers())
                {

                    NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userSales, Properties.Resources.Prototype_Notifications_SendBomCreated_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendBomCreated_Body, prototype.Code, bomCode), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                }


            }
        }

        /// <summary>
        /// Tells the applicant, then every tech-role user, that the prototype was approved; both
        /// get the same subject and body.
        /// </summary>
        public static void SendIsApproved(int prototypeId)
        {
            var connectionString = Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

            using (var db = new Database.ErpDatabaseContainer(connectionString))
            {
                var prototype = db.Prototypes.Where(x => x.Id == prototypeId).FirstOrDefault();
                if (prototype != null)
                {
                    // ApplicantUserId is passed straight through, with no zero check like the one
                    // used for the commercials.
                    NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, prototype.ApplicantUserId, Properties.Resources.Prototype_Notifications_SendIsApproved_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendIsApproved_Body, prototype.Code), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                }
                foreach (var userTech in _getTechDepartmentUsers())
                {
                    NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userTech, Properties.Resources.Prototype_Notifications_SendIsApproved_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendIsApproved_Body, prototype.Code), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                }
            }
        }
        /// <summary>
        /// Starts the validation chain: users holding the first-step rules of the prototype's
        /// validation get the pending message, then all tech-role users get the new-prototype
        /// message. A prototype with a null or zero validation id skips the pending step.
        /// </summary>
        public static void SendNewPrototype(int prototypeId)
        {
            var connectionString = Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

            using (var db = new Database.ErpDatabaseContainer(connectionString))
            {
                var prototype = db.Prototypes.Where(x => x.Id == prototypeId).FirstOrDefault();

                if (prototype != null)
                {
                    if (!prototype.PrototypeValidationId.IsNullOrZero())
                    {
                        // Sequence 1 marks the first step. Several non-deleted rules may share it,
                        // and each of their users is notified.
                        var validationRules = db.PrototypeValidationRules.Where(x => x.PrototypeValidationId == prototype.PrototypeValidationId && !x.IsDeleted && x.Sequence == 1).ToList();

                        var userIds = validationRules.Select(x => x.UserId).ToList();

                        foreach (var userId in userIds)
                        {
                            NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userId, Properties.Resources.Prototype_Notifications_SendIsPending_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendIsPending_Body, prototype.Code), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                        }
                    }

                }
                foreach (var userTech in _getTechDepartmentUsers())
                {
                    NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userTech, Properties.Resources.Prototype_Notifications_SendNew_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendNew_Body, prototype.Code), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                }
            }
        }

        /// <summary>
        /// Advances the chain after currentUserId approves. It finds that user's rule and notifies
        /// the users of rules whose sequence is one higher. Example: a rule at Sequence 2 leads to
        /// the users at Sequence 3. At the last step, or when the user holds no rule, nothing is
        /// sent.
        /// </summary>
        public static void SendIsPending(int prototypeId, int currentUserId)
        {
            var connectionString = Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

            using (var db = new Database.ErpDatabaseContainer(connectionString))
            {
                var prototype = db.Prototypes.Where(x => x.Id == prototypeId).FirstOrDefault();
                if (prototype != null)
                {
                    if (!prototype.PrototypeValidationId.IsNullOrZero())
                    {
                        // All non-deleted rules are loaded once, so the user's own rule and the
                        // next step come from the same list in memory.
                        var validationRules = db.PrototypeValidationRules.Where(x => x.PrototypeValidationId == prototype.PrototypeValidationId && !x.IsDeleted).ToList();

                        // If the user holds several rules in this validation, only the first one
                        // returned decides which step follows.
                        var myValidation = validationRules.Where(x => x.UserId == currentUserId).FirstOrDefault();

                        if (myValidation != null)
                        {
                            // Gaps in numbering stop the chain: with rules at Sequence 1 and 3
                            // only, approval at 1 notifies nobody.
                            var userIds = validationRules.Where(x => x.Sequence == myValidation.Sequence + 1).Select(x => x.UserId).ToList();

                            foreach (var userId in userIds)
                            {
                                NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userId, Properties.Resources.Prototype_Notifications_SendIsPending_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendIsPending_Body, prototype.Code), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                            }
                        }

                    }


                }
            }
        }

        /// <summary>
        /// Moves the chain back: users at the previous sequence are told of the rejection. Example:
        /// a rejection at Sequence 3 notifies the Sequence 2 users. At Sequence 1 only rules with
        /// Sequence 0, if any, match.
        /// </summary>
        public static void SendIsRejected(int prototypeId, int currentUserId)
        {
            var connectionString = Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

            using (var db = new Database.ErpDatabaseContainer(connectionString))
            {
                var prototype = db.Prototypes.Where(x => x.Id == prototypeId).FirstOrDefault();
                if (prototype != null)
                {
                    if (!prototype.PrototypeValidationId.IsNullOrZero())
                    {
                        var validationRules = db.PrototypeValidationRules.Where(x => x.PrototypeValidationId == prototype.PrototypeValidationId && !x.IsDeleted).ToList();

                        var myValidation = validationRules.Where(x => x.UserId == currentUserId).FirstOrDefault();

                        if (myValidation != null)
                        {
                            var userIds = validationRules.Where(x => x.Sequence == myValidation.Sequence - 1).Select(x => x.UserId).ToList();

                            foreach (var userId in userIds)
                            {
                                NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userId, Properties.Resources.Prototype_Notifications_SendIsRejected_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendIsRejected_Body, prototype.Code), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                            }
                        }

                    }

                    // The applicant is notified whenever the prototype exists, even when it has no
                    // validation or the rejecting user holds no rule.
                    NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, prototype.ApplicantUserId, Properties.Resources.Prototype_Notifications_SendIsRejected_Subject, string.Format(Properties.Resources.Prototype_Notifications_SendIsRejected_Body, prototype.Code), NotificationActionType.Action, prototypeId, prototype.Code, false, true);
                }
            }
        }
    }
    /// <summary>
    /// Advanced filter for the prototypes list. Each search list and dictionary is built on first
    /// access and cached, so data changed afterwards is not seen until a new instance is created.
    /// </summary>
    public class PrototypesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<PrototypeItem>
    {
        private CustomersView.CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersView.CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Window comes from the base class; adding new customers from this search list
                    // is turned off.
                    _customersSearchListViewModel = new CustomersView.CustomersDynaSearchListViewModel(Window);
                    _customersSearchListViewModel.CanAddPermission = false;
                }
                return _customersSearchListViewModel;
            }
        }

        private ProductCategories.ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategories.ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategories.ProductCategoriesDynaSearchListViewModel(Window);

                    // Category choices are limited to categories linked, through non-deleted group
                    // links, to product groups whose material is a finished good.
                    var finishedGood = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;

                    // The ids are materialised into a list once and captured by the predicate
                    // below, so later queries reuse this snapshot.
                    var FinishedGoodProductCategoriesIds = DbContext.ProductGroupsProductCategories
                        .Where(x => x.ProductGroup.Material.ProductTypeId == finishedGood && !x.IsDeleted)
                        .Select(x => x.ProductCategoryId).ToList();
                    // When no such link exists, no predicate is added, so every category is
                    // offered rather than none.
                    if (FinishedGoodProductCategoriesIds.Any())
                    {
                        _productCategoriesSearchListViewModel.DefaultWhereExpressions.Add(x => FinishedGoodProductCategoriesIds.Contains(x.Id));
                    }
                    
                    
                    _productCategoriesSearchListViewModel.CanAddPermission = false;
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        private Dictionary<int, string> _agentsComboItems;
        public Dictionary<int, string> AgentsComboItems
        {
            get
            {
                if (_agentsComboItems == null)
                {
                    // A separate context is opened and disposed at once, rather than the base
                    // DbContext. The dictionary maps each non-deleted agent's id to its
                    // description; ToDictionary throws if two rows share an id.
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _agentsComboItems = db.SalesAgents.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                }
                return _agentsComboItems;
            }
        }
        private Dictionary<int, string> _commercialComboItems;
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    // Same pattern as the agents list, built from non-deleted commercials.
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _commercialComboItems = db.Commercials.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                }
                return _commercialComboItems;
            }
        }

        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    // Null usernames become empty strings, so every combo entry has text.
                    using (var m = new Models.UserModel())
                        _userComboItems = m.GetEntities(x => !x.isDeleted, new List<string> { "Role" }).Select(x => new { x.Id, Username = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Username);
                }
                return _userComboItems;
            }
        }
        private Dictionary<int, string> _prototypeTypeComboItems;
        public Dictionary<int, string> PrototypeTypeComboItems
        {
            get
            {
                if (_prototypeTypeComboItems == null)
                {
                    // Maps each non-deleted prototype type id to its description through the
                    // model's query method.
                    using (var m = new Models.PrototypeTypeModel())
                        _prototypeTypeComboItems = m.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _prototypeTypeComboItems;
            }
        }


        /// <summary>
        /// Only hands the owning list filter to the base class; all lookup data here is loaded on
        /// demand.
        /// </summary>
        public PrototypesViewAdvancedFilterViewModel(BaseViewFilterViewModel<PrototypeItem> filterViewModel) : base(filterViewModel)
        {
        }
    }

}
