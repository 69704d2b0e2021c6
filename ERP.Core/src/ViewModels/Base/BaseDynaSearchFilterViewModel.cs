/*
 * Base for the filters of search lists. Subclasses declare filterable fields, GetWhereExpressions
 * turns the ticked ones into predicates, and the filter action set by the list runs the query.
 * Each user's ticks are saved in a MongoDB collection, per user and per filter class. They are
 * applied when the filter is built and matched to fields by their position in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using LinqKit;
using ERP.Core.Interfaces;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using MongoDB.Driver;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Filter of a search list (the search-row counterpart of <see cref="BaseViewFilterViewModel{ViewItem}"/>):
    /// the ticked fields are combined into predicates, and each user's ticks are kept in MongoDB.
    /// </summary>
    public abstract class BaseDynaSearchFilterViewModel<DynaSearchItem> : BaseViewModel
        where DynaSearchItem : BaseDynaSearchItem
    {
        #region Filterable Fields

        /// <summary>
        /// Fields are stored and restored by their position in this list.
        /// </summary>
        public abstract List<FilterableDynaSearchField<DynaSearchItem>> FilterableFields { get; }

        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on first read and dropped again on Dispose.
        /// </summary>
        private DelegateCommand _clearFilterCommand;
        public DelegateCommand ClearFilterCommand => _clearFilterCommand ?? (_clearFilterCommand = new DelegateCommand(param => ClearFilter()));

        private DelegateCommand _filterCommand;
        public DelegateCommand FilterCommand => _filterCommand ?? (_filterCommand = new DelegateCommand(param => Filter()));

        private DelegateCommand _saveFilterableFieldsCommand;
        public DelegateCommand SaveFilterableFieldsCommand => _saveFilterableFieldsCommand ?? (_saveFilterableFieldsCommand = new DelegateCommand(param => SaveFilterableFields()));

        #endregion

        #region Screen Properties

        private string _mixedFilterString;
        public string MixedFilterString
        {
            get { return _mixedFilterString; }
            set
            {
                _mixedFilterString = value;
                NotifyPropertyChanged(nameof(MixedFilterString));
            }
        }

        /// <summary>
        /// Set by the owning list; Filter and ClearFilter call it and do nothing when it is null.
        /// </summary>
        public virtual Func<Task> FilterAction { get; set; }

        /// <summary>
        /// There is no advanced filter control unless a subclass supplies one.
        /// </summary>
        public virtual UserControl AdvancedFilter => null;

        #endregion

        protected BaseDynaSearchFilterViewModel() : base(true)
        {
            ApplicationFunctionalityString = "Filter";
        }

        /// <summary>
        /// The fields are filled by <see cref="InitializeViewModel"/> before the user's saved
        /// ticks are applied to them.
        /// </summary>
        protected BaseDynaSearchFilterViewModel(Func<Task> filterAction) : this()
        {
            FilterAction = filterAction;
            InitializeViewModel();
            LoadUserFilterableFields();
        }

        public abstract void InitializeViewModel();

        /// <summary>
        /// Resets the screen's values; subclasses reset their own criteria too.
        /// </summary>
        public virtual void CleanUpProperties()
        {
            MixedFilterString = string.Empty;
        }

        /// <summary>
        /// The predicates of the filter: the ticked plain fields ORed together on the typed text
        /// (only when text was typed), each group's ticked fields ORed together, and every field
        /// active by default on its own.
        /// </summary>
        public List<Expression<Func<DynaSearchItem, bool>>> GetWhereExpressions()
        {
            // Example: plain fields A and B are ticked, C is not, group fields D and E are ticked,
            // and F is an advanced field. The text "abc" gives [A or B, D or E, F], and no text
            // gives [D or E, F]. Each entry is a separate predicate, left to the caller to
            // combine.
            var filterExpressions = new List<Expression<Func<DynaSearchItem, bool>>>();

            if (!string.IsNullOrEmpty(MixedFilterString))
            {
                Expression<Func<DynaSearchItem, bool>> predicate = null;
                foreach (var filterableField in FilterableFields.Where(x => x.IsActive && !x.IsAdvanced && x.Group == null))
                    predicate = predicate == null ? filterableField.Predicate : predicate.Or(filterableField.Predicate);
                // When text was typed but no plain field is ticked, no text condition is added, so
                // the text has no effect.
                if (predicate != null)
                    filterExpressions.Add(predicate);
            }

            // Group conditions are added whether or not text was typed.
            foreach (var group in FilterableFields.Where(x => x.IsActive && !x.IsAdvanced && x.Group != null).GroupBy(x => x.Group))
            {
                Expression<Func<DynaSearchItem, bool>> predicate = null;
                foreach (var filterableField in group)
                    predicate = predicate == null ? filterableField.Predicate : predicate.Or(filterableField.Predicate);
                filterExpressions.Add(predicate);
            }

            // Advanced fields are added whether or not they are ticked; the only condition here is
            // IsAdvanced.
            foreach (var filterableField in FilterableFields.Where(x => x.IsAdvanced))
                filterExpressions.Add(filterableField.Predicate);

            return filterExpressions;
        }

        public void ClearFilter()
        {
            CleanUpProperties();
            // The criteria are reset first, so the query that follows runs without them.
            FilterAction?.Invoke();
        }

        public void Filter()
        {
            FilterAction?.Invoke();
        }

        /// <summary>
        /// The last dot-separated part of the runtime type name, so each concrete filter class
        /// keeps its own saved document; a type named ERP.Core.ViewModels.Foo gives "Foo".
        /// </summary>
        private string _documentName => GetType().ToString().Split('.').Last();

        private void SaveFilterableFields()
        {
            // Without a MongoDB connection nothing is saved and the method just returns.
            if (!MongoManager.IsThereAnyMongo())
                return;

            // Reads the current session's user, so a session must exist when this runs.
            var userId = SessionHandler.CurrentSession.UserId;
            var filterableFieldsDocument = new FilterableFieldsDocument
            {
                UserId = userId,
                DynaFilterableFieldsName = _documentName
            };
            // Only each field's position and tick are stored, so the saved state follows the order
            // of FilterableFields.
            foreach (var filterableField in FilterableFields)
            {
                filterableFieldsDocument.FilterableFields.Add(new FilterableFieldDocument
                {
                    Index = FilterableFields.IndexOf(filterableField),
                    IsActive = filterableField.IsActive
                });
            }

            var collection = _getCollection();
            // The user's previous document for this filter is deleted before the new one is
            // inserted, so normally only one exists per user and filter; DeleteOne removes at most
            // one match.
            collection.DeleteOne(x => x.UserId == userId && x.DynaFilterableFieldsName == filterableFieldsDocument.DynaFilterableFieldsName);
            collection.InsertOne(filterableFieldsDocument);
        }

        /// <summary>
        /// Applies the user's newest saved ticks, matched by position; fields without a saved
        /// entry keep their default.
        /// </summary>
        public void LoadUserFilterableFields()
        {
            if (!MongoManager.IsThereAnyMongo() || SessionHandler.CurrentSession == null)
                return;

            var userId = SessionHandler.CurrentSession.UserId;
            var name = _documentName;
            // If several documents match, the one with the latest DateTime is used.
            var saved = _getCollection().Find(x => x.UserId == userId && x.DynaFilterableFieldsName == name).SortByDescending(x => x.DateTime).FirstOrDefault();
            if (saved == null)
                return;

            foreach (var filterableFieldDocument in saved.FilterableFields)
            {
                // Saved positions outside the current field list are skipped, so a shorter list
                // does not throw; if the list is reordered, the ticks land on other fields.
                if (filterableFieldDocument.Index >= 0 && filterableFieldDocument.Index < FilterableFields.Count)
                    FilterableFields[filterableFieldDocument.Index].IsActive = filterableFieldDocument.IsActive;
            }
        }

        private static IMongoCollection<FilterableFieldsDocument> _getCollection()
        {
            // A new client is created from the "Mongo" connection string on every call; the
            // database and collection names are fixed.
            var client = new MongoClient(System.Configuration.ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            return client.GetDatabase("Jalvovik_Data").GetCollection<FilterableFieldsDocument>("DynaFilterableFields");
        }

        private bool _disposedValue;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The flag keeps the command references from being cleared twice; the base Dispose
            // always runs first.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _clearFilterCommand = null;
                    _filterCommand = null;
                    _saveFilterableFieldsCommand = null;
                }
                _disposedValue = true;
            }
        }
    }
}
