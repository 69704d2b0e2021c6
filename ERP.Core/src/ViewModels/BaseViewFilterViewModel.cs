/*
 * Keeps a subclass-defined list of filterable fields for one view-item type and turns the active
 * ones into LINQ predicates for a query. Filtering itself is delegated to the async FilterAction
 * supplied by the owner; the Filter and ClearFilter commands just invoke it. The constructor that
 * takes that action calls InitializeViewModel before LoadUserFilterableFields, so a subclass must
 * have FilterableFields ready once InitializeViewModel returns. Each user's on/off state of the
 * fields is saved to and restored from MongoDB, matched by position in the list and keyed by user
 * id plus the concrete type's short name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using LinqKit;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using MongoDB.Bson;
using MongoDB.Driver;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    public abstract class BaseViewFilterViewModel<ViewItem> :
        BaseViewModel where
        ViewItem : Database.Views.BaseViewItem
    {
        #region Properties

        #region Filterable Fields

        public abstract List<FilterableViewField<ViewItem>> FilterableFields { get; }

        #endregion

        #region Commands

        private DelegateCommand _clearFilterCommand;
        /// <summary>
        /// Created lazily on first access and cached so bindings reuse one instance; Dispose drops
        /// the cached reference.
        /// </summary>
        public DelegateCommand ClearFilterCommand => _clearFilterCommand ?? (_clearFilterCommand = new DelegateCommand((object param) =>
        {
            ClearFilter();
        }
        ));

        private DelegateCommand _filterCommand;
        public DelegateCommand FilterCommand => _filterCommand ?? (_filterCommand = new DelegateCommand((object param) =>
        {
            Filter();
        }
        ));

        private DelegateCommand _saveFilterableFieldsCommand;
        public DelegateCommand SaveFilterableFieldsCommand => _saveFilterableFieldsCommand ?? (_saveFilterableFieldsCommand = new DelegateCommand((object param) =>
        {
            SaveFilterableFields();
        },
        (param) =>
        {
            // CanSaveFilterableFields returns true, so the save command is always enabled.
            return CanSaveFilterableFields();
        }
        ));

        #endregion

        #region Screen Properties

        private string _mixedFilterString;
        public string MixedFilterString {
            get { return _mixedFilterString; }
            set {
                _mixedFilterString = value;
                NotifyPropertyChanged(nameof(MixedFilterString));
            }
        }

        private Func<Task> _filterAction;
        /// <summary>
        /// Must be set before ClearFilter or Filter runs, because both call it directly; the Task
        /// it returns is not awaited, so filtering continues after the command handler returns.
        /// </summary>
        public virtual Func<Task> FilterAction {
            get { return _filterAction; }
            set {
                _filterAction = value;
            }
        }

        #endregion

        #endregion

        #region Base Methods

        /// <summary>
        /// Unlike the other constructor, this one neither calls InitializeViewModel nor restores
        /// the user's saved field states.
        /// </summary>
        public BaseViewFilterViewModel() : base(true) { }

        public BaseViewFilterViewModel(Func<Task> filterAction) : base(true) {
            FilterAction = filterAction;
            // Runs first because LoadUserFilterableFields indexes into FilterableFields, which the
            // subclass sets up here.
            InitializeViewModel();
            LoadUserFilterableFields();
        }

        #endregion

        #region Methods

        #region View Methods

        public virtual UserControl AdvancedFilter { get { return null; } }

        /// <summary>
        /// Limpia y restablece propiedades escenciales a null o vacío
        /// </summary>
        public virtual void CleanUpProperties() {
            MixedFilterString = string.Empty;
        }

        /// <summary>
        /// Calls the UpdateFilterableFields hook first, then builds one expression per bucket.
        /// Example: simple fields A and B, group "G" fields C and D, advanced field E, all active
        /// and runnable. With MixedFilterString "abc" the result is [A||B, C||D, E]. With
        /// MixedFilterString empty, the simple fields are skipped and the result is [C||D, E].
        /// </summary>
        public List<Expression<Func<ViewItem, bool>>> GetWhereExpressions() {
            UpdateFilterableFields();
            var filterExpressions = new List<Expression<Func<ViewItem, bool>>>();

            if (!MixedFilterString.IsNullOrEmpty()) {
                Expression<Func<ViewItem, bool>> predicate = null;
                // Simple fields count only when free text was entered, and are OR'ed so a match on
                // any one of them passes.
                foreach (var filterableField in FilterableFields.Where(x => x.IsActive && x.ShouldRun() && !x.IsAdvanced && x.Group == null)) {

                    // LinqKit's Or merges the two expression trees into one OR expression that can
                    // still be translated by a query provider.
                    predicate = predicate == null ? filterableField.Predicate : predicate.Or(filterableField.Predicate);
                }
                if (predicate != null) {
                    filterExpressions.Add(predicate);
                }
            }
            // Group fields
            foreach (var group in FilterableFields.Where(x => x.IsActive && x.ShouldRun() && x.Group != null).GroupBy(x => x.Group)) {
                Expression<Func<ViewItem, bool>> predicate = null;
                foreach (var filterableField in group) {
                    predicate = predicate == null ? filterableField.Predicate : predicate.Or(filterableField.Predicate);
                }
                // GroupBy yields only non-empty groups, so the loop above has assigned predicate
                // at least once.
                filterExpressions.Add(predicate);
            }
            // Advanced fields
            foreach (var filterableField in FilterableFields.Where(x => x.IsActive && x.ShouldRun() && x.IsAdvanced)) {
                filterExpressions.Add(filterableField.Predicate);
            }
            return filterExpressions;
        }

        public virtual void OnFilterableFieldIsActiveChanged(string displayName) {
            // Matches fields by the text of their predicate expression, so it deactivates every
            // field whose predicate mentions the MixedFilterString property.
            FilterableFields.Where(x => x.Predicate.ToString().Contains(nameof(MixedFilterString))).ToList().ForEach(x => { x.IsActive = false; });
        }

        /// <summary>
        /// Empty by default; subclasses override it to refresh field state just before predicates
        /// are built.
        /// </summary>
        public virtual void UpdateFilterableFields() { }

        #endregion

        #region Commands Actions & Conditions

        /// <summary>
        /// Limpia todos los filtros
        /// </summary>
        public void ClearFilter() {
            CleanUpProperties();
            // Refreshes results after the reset so the cleared filter takes effect immediately.
            FilterAction();
        }

        private void Filter() {
            FilterAction();
        }

        private void SaveFilterableFields() {
            #region Mongo

            // Without MongoDB nothing is saved and the method returns silently.
            if (!MongoManager.IsThereAnyMongo()) {
                return;
            }

            var userId = SessionHandler.CurrentSession.UserId;
            // The key uses the last dot-separated segment of the runtime type name, e.g.
            // "ERP.Core.ViewModels.OrdersFilterViewModel" becomes "OrdersFilterViewModel".
            var filterableFieldsDocument = new FilterableFieldsDocument {
                UserId = userId,
                DynaFilterableFieldsName = GetType().ToString().Split('.').Last()
            };

            foreach (var filterableField in FilterableFields) {
                // Index is the field's position in FilterableFields; if the same field object
                // occurs twice, IndexOf returns its first position for both.
                var filterableFieldDocument = new FilterableFieldDocument {
                    Index = FilterableFields.IndexOf(filterableField),
                    IsActive = filterableField.IsActive
                };
                filterableFieldsDocument.FilterableFields.Add(filterableFieldDocument);
            }

            var client = new MongoClient(System.Configuration.ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var erpMongoDatabase = client.GetDatabase("Jalvovik_Data");
            var collection = erpMongoDatabase.GetCollection<FilterableFieldsDocument>("DynaFilterableFields");

            // Delete then insert replaces this user's document for this view model; DeleteOne
            // removes at most one matching document.
            collection.DeleteOne(x => x.UserId == userId && x.DynaFilterableFieldsName == filterableFieldsDocument.DynaFilterableFieldsName);
            collection.InsertOne(filterableFieldsDocument);

            #endregion
        }

        private bool CanSaveFilterableFields() {
            return true;
        }

        public void LoadUserFilterableFields() {
            #region Mongo

            if (!MongoManager.IsThereAnyMongo()) {
                return;
            }

            var client = new MongoClient(System.Configuration.ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var erpMongoDatabase = client.GetDatabase("Jalvovik_Data");
            var collection = erpMongoDatabase.GetCollection<FilterableFieldsDocument>("DynaFilterableFields");
            // Takes the newest saved document for this user and view model, ordered by its
            // DateTime field, or null if none exists.
            var filterableFields = collection.Find(x => x.UserId == SessionHandler.CurrentSession.UserId && x.DynaFilterableFieldsName == GetType().ToString().Split(new[] { '.' }).Last()).SortByDescending(x => x.DateTime).FirstOrDefault();

            foreach (var filterableField in FilterableFields) {
                if (filterableFields != null) {
                    // Saved states are applied by list position, so reordering or inserting fields
                    // in FilterableFields shifts which field receives which saved state.
                    var filterableFieldDocument = filterableFields.FilterableFields.Where(x => x.Index == FilterableFields.IndexOf(filterableField)).FirstOrDefault();
                    if (filterableFieldDocument != null) {
                        FilterableFields[filterableFieldDocument.Index].IsActive = filterableFieldDocument.IsActive;
                        continue;
                    }
                }
                // Fields with no saved entry keep their current IsActive value.
                filterableField.IsActive = filterableField.IsActive;
            }

            #endregion
        }

        #endregion

        #region Miscelaneous Methods

        public abstract void InitializeViewModel();

        #endregion

        #endregion

        // To detect redundant calls
        private bool disposedValue;

        /// <summary>
        /// The base is disposed first; disposedValue makes the release of the cached commands
        /// happen only once across repeated calls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (!disposedValue) {
                if (disposing) {
                    _clearFilterCommand = null;
                    _filterCommand = null;
                    _saveFilterableFieldsCommand = null;
                }

                disposedValue = true;
            }
        }
    }
}
