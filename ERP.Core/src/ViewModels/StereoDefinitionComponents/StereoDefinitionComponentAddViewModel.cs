/*
 * Add dialog for a stereo definition component that works on a new entity in memory; nothing here
 * writes to the database. The combo box choices for the component type are loaded once, on first
 * read, from combo box items that are not deleted and whose combo box is described as
 * StereoDefinitionComponentTypes. Saving puts the entity into the inner list's FatherCollection
 * and raises a change on ModelsList so the list's bindings refresh.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.StereoDefinitionComponents
{
    public class StereoDefinitionComponentAddViewModel : BaseAddViewModel<StereoDefinitionComponentModel, StereoDefinitionComponent>
    {
        #region Properties
        private Dictionary<int, string> _stereoDefinitionComponentTypeItems;
        public Dictionary<int, string> StereoDefinitionComponentTypeItems
        {
            get
            {
                // The dictionary is cached in the field, so combo box items changed after the
                // first read are not seen by this instance.
                if (_stereoDefinitionComponentTypeItems is null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Each item becomes one entry, keyed by its Id, with the text
                        // App.Resources returns for its NameResourceKey as the value.
                        _stereoDefinitionComponentTypeItems = comboBoxItemModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StereoDefinitionComponentTypes", new List<string> { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _stereoDefinitionComponentTypeItems;
            }
        }
        #endregion

        #region Constructors
        public StereoDefinitionComponentAddViewModel(IEditableListViewModel<StereoDefinitionComponentModel, StereoDefinitionComponent> editableListViewModel, StereoDefinitionComponentModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        public StereoDefinitionComponentAddViewModel(BaseInnerEditableListViewModel<StereoDefinitionComponentModel, StereoDefinitionComponent> innerEditableListViewModel, StereoDefinitionComponentModel entityModel)
            : base(innerEditableListViewModel, entityModel)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Cancel has nothing to undo, because the new entity reaches FatherCollection only through
        /// SaveAsync.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        public async override Task<bool> SaveAsync()
        {
            // The Contains check stops a second save of the same dialog from adding the entity
            // twice.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }
        #endregion
    }
}
