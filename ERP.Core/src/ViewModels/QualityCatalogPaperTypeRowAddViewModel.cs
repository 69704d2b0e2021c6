/*
 * Creates a new paper-type row for a parent's inner editable list. The row's entity joins the
 * parent collection only when the user saves, so cancelling has nothing to undo and does nothing.
 * The paper-type and flute-definition combo lists are each read once from the database on first
 * use, skipping deleted records and pairing each Id with its Code.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogPaperTypeRowAddViewModel : BaseAddViewModel<QualityCatalogPaperTypeRowModel, QualityCatalogPaperTypeRow>
    {
        #region Define Properties and Backing field

        private Dictionary<int, string> _paperTypeComboItems;
        private Dictionary<int, string> _fluteDefinitionComboItems;

        #endregion

        #region Binding Properties


        public Dictionary<int, string> PaperTypeComboItems
        {
            get
            {
                // Filled on first read only, so this lookup runs at most once per view model and
                // later changes to paper types are not seen.
                if (_paperTypeComboItems == null)
                {
                    using PaperTypeModel paperTypeModel = new();
                    _paperTypeComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Key = x.Id, Value = x.Code })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _paperTypeComboItems;
            }
        }

        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
                if (_fluteDefinitionComboItems == null)
                {
                    using FluteDefinitionModel fluteDefinitionModel = new();
                    _fluteDefinitionComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Key = x.Id, Value = x.Code })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _fluteDefinitionComboItems;
            }
        }

        #endregion

        #region Constructors

        public QualityCatalogPaperTypeRowAddViewModel(BaseInnerEditableListViewModel<QualityCatalogPaperTypeRowModel, QualityCatalogPaperTypeRow> editableListViewModel, QualityCatalogPaperTypeRowModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Public Override Methods

        public override async Task<bool> SaveAsync()
        {
            // The containment check keeps a second save of the same new row from adding it to the
            // collection twice; the ModelsList notice then makes the list redraw with it.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override async Task CancelAsync()
        {
        }

        #endregion
    }
}
