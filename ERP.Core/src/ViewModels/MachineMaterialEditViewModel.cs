/*
 * Edits a machine material row belonging to a parent's father collection. It supplies two combo
 * sources, each queried once on first read and then cached: non-deleted WIP materials, and the
 * non-deleted entries of the MachineMaterialsMovementTreatments combo box. Two constructors accept
 * either a general editable list or an inner one, and both turn duplication off. Save appends the
 * entity if it is missing and notifies ModelsList. Delete removes it from the collection and the
 * shared context. No row index is kept here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Data.Entity;
using ERP.Core.Models;
using System.Threading.Tasks;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class MachineMaterialEditViewModel : BaseEditViewModel<MachineMaterialModel, MachineMaterial>
    {
        private Dictionary<int, string> _materialsComboItems;
        public Dictionary<int, string> MaterialsComboItems
        {
            get
            {
                if (_materialsComboItems == null)
                {
                    // The query model is disposed once the dictionary is filled; the cached
                    // dictionary then serves every later read.
                    using (MaterialModel entity = new MaterialModel())
                    {
                        // Keyed by material id, with code and description joined, for example "M01
                        // - Steel", restricted to WIP materials.
                        _materialsComboItems = entity
                            .GetEntities(x => x.IsDeleted == false && x.IsWipMaterial == true)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _materialsComboItems;
            }
        }

        #region BaseProperties

        private Dictionary<int, string> _movementTreatmentsComboItems;
        public Dictionary<int, string> MovementTreatmentsComboItems
        {
            get
            {
                if (_movementTreatmentsComboItems == null)
                {
                    using (ComboBoxItemModel entity = new ComboBoxItemModel())
                    {
                        // Names the ComboBox navigation, so the filter can match the parent combo
                        // box's Description.
                        List<string> includes = new List<string>()
                        {
                            "ComboBox"
                        };

                        _movementTreatmentsComboItems = entity
                            .GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "MachineMaterialsMovementTreatments", includes)
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, x.Name) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _movementTreatmentsComboItems;
            }
        }

        #endregion

        public MachineMaterialEditViewModel(IEditableListViewModel<MachineMaterialModel, MachineMaterial> editableListViewModel, MachineMaterialModel model) : base(editableListViewModel, model)
        {
            // Duplication is switched off whichever kind of list opens the editor.
            canDuplicate = false;
        }
        public MachineMaterialEditViewModel(BaseInnerEditableListViewModel<MachineMaterialModel, MachineMaterial> innerEditableListViewModel, MachineMaterialModel model) : base(innerEditableListViewModel, model)
        {
            canDuplicate = false;
        }
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(new Action(() => {
                CloseDialog();
            }));
        }

        public override async Task<bool> SaveAsync()
        {
            // A new entity is added once; for one already in the collection, the save only
            // refreshes the list.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override void Delete()
        {
            // Taken out of the father collection first, so the list no longer shows it even if the
            // context does not track it.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.MachinesMaterials.Remove(Model.Entity);
            }
            // No renumbering follows, because machine materials carry no position index in this
            // code.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
