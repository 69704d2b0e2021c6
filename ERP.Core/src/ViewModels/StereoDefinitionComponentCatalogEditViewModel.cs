/*
 * Edits a component row held in a parent inner list's collection, changing the entity in memory
 * instead of saving it to the database. SaveAsync only raises "ModelsList" on the parent so it
 * re-checks its rows. Delete takes the entity out of the parent's collection and, when the
 * parent's DbContext tracks it, marks it for removal there. The component type choices come on
 * first read from non-deleted combo box items of "StereoDefinitionComponentTypes", keyed by Id and
 * shown with localized names.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.StereoDefinitionComponentCatalogs;
using ERP.Database;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.Validation;
using System.Globalization;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionComponentCatalogEditViewModel : BaseEditViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog>
    {
        #region Properties

        // Private backing members.
        private Dictionary<int, string> _stereoDefinitionComponentTypeItems;

        // Load combo items while accessing the property.
        public Dictionary<int, string> StereoDefinitionComponentTypeItems
        {
            get
            {
                // Cached after the first read, so the query runs at most once per view model.
                if (_stereoDefinitionComponentTypeItems == null)
                {
                    // Get component types list.
                    using (ComboBoxItemModel _comboBoxItemModel = new())
                    {
                        // The query is materialized by ToDictionary before the using block
                        // disposes the combo box model. Each item Id maps to the localized text of
                        // its NameResourceKey.
                        _stereoDefinitionComponentTypeItems = _comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StereoDefinitionComponentTypes")
                                                              .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, (string)null, (CultureInfo)null) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _stereoDefinitionComponentTypeItems;

            }
        }


        #endregion
        #region Constructors

        public StereoDefinitionComponentCatalogEditViewModel(IEditableListViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog> editableListViewModel,
            StereoDefinitionComponentCatalogModel model)

            /// <summary>
            /// Parent constructor.
            /// </summary>
            : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Used when the row is edited from a parent inner list; after the base constructor it runs
        /// InitializeViewModel.
        /// </summary>
        public StereoDefinitionComponentCatalogEditViewModel(BaseInnerEditableListViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog> innerEditableListViewModel,
            StereoDefinitionComponentCatalogModel model)

            /// <summary>
            /// Parent constructor.
            /// </summary>
            : base(innerEditableListViewModel, model)
        {
            // VariousInitialization
            InitializeViewModel();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Nothing is written here: the changes already live on the entity in the parent
        /// collection, and the notification makes the parent re-check it. The result is always
        /// true.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Notify model changes to perform necessary validations.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;

        }

        /// <summary>
        /// Cancel takes no action here, and the base cancel logic is not called.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        public override void Delete()
        {
            // The row leaves the parent collection first. An untracked, Detached row stops there;
            // a tracked one is also queued for deletion in StereoDefinitionComponentCatalogs when
            // that context saves.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // Check if current entity exists in ErpDatabaseContext.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                // Add entity to ErpDatabaseContext for deletion.
                SourceInnerEditableListViewModel.DbContext.StereoDefinitionComponentCatalogs.Remove(Model.Entity);
            }

            // Raised after the removals so the parent list shows the final state.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
        #endregion
        #region Dispose

        private bool disposedValue;

        /// <summary>
        /// Only the base needs disposing; the flag just records that Dispose has run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            /// <summary>
            /// Dispose parent.
            /// </summary>
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion
    }
}
