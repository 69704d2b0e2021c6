/*
 * Wraps one alternative stereo definition as an item in an editable list, built from its model,
 * window, database context and parent list. It lazily creates a search list for picking the other
 * stereo definition, with adding disabled and the entity's own stereo definition filtered out.
 * Disposing the item disposes that search list before passing disposal on to the base class.
 */
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AlternativeStereoDefinitions;
using ERP.Core.ViewModels.StereoDefinitions;
using ERP.Database;
using ERP.Database.DynaSearchs;
using EntityState = System.Data.Entity.EntityState;

namespace ERP.Core.ViewModels
{
    public class AlternativeStereoDefinitionsCollectionItemViewModel : BaseCollectionItemViewModel<AlternativeStereoDefinitionModel, AlternativeStereoDefinition>
    {
        #region Helper ViewModel

        private StereoDefinitionsDynaSearchListViewModel _alternativeStereoDefinitionsDynaSearchListViewModel;

        /// <summary>
        /// Created on first access only. Its starting selection is OtherStereoDefinitionId, or 0
        /// when that is null. The filter reads Model.Entity.StereoDefinitionId when it runs, so a
        /// definition cannot be offered as its own alternative.
        /// </summary>
        public StereoDefinitionsDynaSearchListViewModel AlternativeStereoDefinitionsDynaSearchListViewModel => _alternativeStereoDefinitionsDynaSearchListViewModel ??= new StereoDefinitionsDynaSearchListViewModel(Model.Entity.OtherStereoDefinitionId ?? 0, Window)
        {
            CanAddPermission = false,
            DefaultWhereExpressions = { x => x.Id != Model.Entity.StereoDefinitionId }
        };

        #endregion

        #region Constructor

        public AlternativeStereoDefinitionsCollectionItemViewModel(AlternativeStereoDefinitionModel model,
            DynaWindow window, ErpDatabaseContainer dbContext, AlternativeStereoDefinitionsInnerEditableListViewModel alternativeStereoDefinitionsInnerEditableListViewModel)
            : base(model, window, dbContext, alternativeStereoDefinitionsInnerEditableListViewModel)
        {

        }

        #endregion

        #region Dispose

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading the property here creates the search list if it was never opened,
                    // just so it can be disposed.
                    AlternativeStereoDefinitionsDynaSearchListViewModel.Dispose();
                }

                // The flag is set before the base call, so a repeat Dispose skips both this
                // cleanup and the base disposal.
                disposedValue = true;
                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
