/*
 * Adds a QualityCatalogFluteDefinitionRow through a parent inner editable list. SaveAsync puts the
 * model's entity into the parent's FatherCollection and raises a change notification for the
 * parent's ModelsList, with no database call here. CancelAsync does nothing.
 * FluteDefinitionComboItems supplies Id-to-Code pairs of non-deleted flute definitions for
 * selection.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel AddViewModel for QualityCatalogFluteDefinitionRow
    /// </summary>
    public class QualityCatalogFluteDefinitionRowAddViewModel : BaseAddViewModel<QualityCatalogFluteDefinitionRowModel, QualityCatalogFluteDefinitionRow>
    {
        #region Properties
        private Dictionary<int, string> _fluteDefinitionComboItems;
        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
                // The dictionary is loaded once and cached, so later reads return it unchanged and
                // definitions added afterwards are not seen by this instance. ToDictionary throws
                // if two entities share an Id.
                if (_fluteDefinitionComboItems == null)
                {
                    // The FluteDefinitionModel is disposed right after the query; ToDictionary
                    // runs inside the using block, so the results are materialized before
                    // disposal.
                    using (var fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        _fluteDefinitionComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _fluteDefinitionComboItems;
            }
        }
        #endregion

        #region BACKEND
        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogFluteDefinitionRowAddViewModel" /> class.
        /// </summary>
        /// <param name="editableListViewModel">The source editable list view model.</param>
        /// <param name="entityModel">The (empty) entity model associated to this view model</param>
        public QualityCatalogFluteDefinitionRowAddViewModel(BaseInnerEditableListViewModel<QualityCatalogFluteDefinitionRowModel, QualityCatalogFluteDefinitionRow> editableListViewModel, QualityCatalogFluteDefinitionRowModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }
        #endregion

        #region IAddViewModel interface
        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a repeated save from adding the same entity twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            
            // Always reports success; the method has no await, so it completes synchronously.
            return true;
        }

        public override async Task CancelAsync()
        {
        }
        #endregion
    }
}
