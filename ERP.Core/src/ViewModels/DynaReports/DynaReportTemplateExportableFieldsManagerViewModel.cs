/*
 * Lets the user build an ordered list of a template's exportable fields: Select and Remove add or
 * drop a field, and MoveUp and MoveDown shift the highlighted one. The working list is loaded
 * lazily from DynaReportsManager for Template. Every change is saved at once through
 * _resetSavedSelectedExportableFields, which then drops the cached saved documents so they reload,
 * and points SelectedModel at the matching new object. Fields are matched by Name, because
 * SelectedModel holds a document object while the working list holds map objects. Command
 * availability is refreshed after each change, when SelectedModel changes, and on each validation
 * tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaReports
{
    public class DynaReportTemplateExportableFieldsManagerViewModel : BaseViewModel
    {
        private DelegateCommand _moveUpCommand;
        private DelegateCommand _moveDownCommand;
        private DynaReportTemplateExportableFieldDocument _selectedModel;
        private DelegateCommand _selectCommand;
        private DelegateCommand _removeCommand;
        /// <summary>
        /// Both lazy lists load from this on first read, so it must be set before they are read;
        /// the constructor does that.
        /// </summary>
        private DynaReportMapDynaReportTemplate _template;
        /// <summary>
        /// Working ordered selection edited by Select, Remove and the move commands; its order is
        /// what gets saved.
        /// </summary>
        private ObservableCollection<DynaReportMapDynaReportTemplateExportableField> _selectedExportableFields;
        /// <summary>
        /// Cached saved documents; set back to null after each save so the next read reloads them.
        /// </summary>
        private ObservableCollection<DynaReportTemplateExportableFieldDocument> _savedSelectedExportableFields;

        public DelegateCommand MoveUpCommand
        {
            get
            {
                // Created once on first read, so later RaiseCanExecuteChanged calls go to the same
                // instance.
                if (_moveUpCommand is null)
                {
                    _moveUpCommand = new DelegateCommand(
                        param => MoveUp(),
                        param => CanMoveUp()
                    );
                }

                return _moveUpCommand;
            }
        }
        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand is null)
                {
                    _moveDownCommand = new DelegateCommand(
                        param => MoveDown(),
                        param => CanMoveDown()
                    );
                }

                return _moveDownCommand;
            }
        }
        public DynaReportTemplateExportableFieldDocument SelectedModel
        {
            get => _selectedModel;
            set
            {
                _selectedModel = value;

                // Move availability depends on which field is highlighted, so it is rechecked on
                // every change.
                ReloadCommands();
                NotifyPropertyChanged(nameof(SelectedModel));
            }
        }

        public void ReloadCommands()
        {
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand SelectCommand
        {
            get
            {
                if (_selectCommand is null)
                {
                    // The parameter is cast with as, so a parameter of any other type arrives as
                    // null, and CanSelect rejects it.
                    _selectCommand = new DelegateCommand(
                        param => Select(param as DynaReportMapDynaReportTemplateExportableField),
                        param => CanSelect(param as DynaReportMapDynaReportTemplateExportableField)
                    );
                }

                return _selectCommand;
            }
        }
        public DelegateCommand RemoveCommand
        {
            get
            {
                if (_removeCommand is null)
                {
                    _removeCommand = new DelegateCommand(
                        param => Remove(param as DynaReportMapDynaReportTemplateExportableField),
                        param => CanRemove(param as DynaReportMapDynaReportTemplateExportableField)
                    );
                }

                return _removeCommand;
            }
        }
        public DynaReportMapDynaReportTemplate Template
        {
            get => _template;
            set
            {
                _template = value;
                NotifyPropertyChanged(nameof(Template));
            }
        }
        public ObservableCollection<DynaReportMapDynaReportTemplateExportableField> SelectedExportableFields
        {
            get
            {
                if (_selectedExportableFields is null)
                {
                    // If the manager returns null, the list starts empty instead of being null.
                    _selectedExportableFields = 
                        new ObservableCollection<DynaReportMapDynaReportTemplateExportableField>(
                            DynaReportsManager.GetExportableFieldsFromTemplate(Template)?.ToList() ?? new List<DynaReportMapDynaReportTemplateExportableField>()
                        );
                }

                return _selectedExportableFields;
            }
        }
        public ObservableCollection<DynaReportTemplateExportableFieldDocument> SavedSelectedExportableFields
        {
            get
            {
                if (_savedSelectedExportableFields is null)
                {
                    // The ObservableCollection constructor copies the items, so later edits here
                    // do not change the list the manager returned.
                    _savedSelectedExportableFields =
                        new ObservableCollection<DynaReportTemplateExportableFieldDocument>(
                            DynaReportsManager.GetSelectedDynaReportTemplateExportableFieldsFromTemplate(Template) ?? new List<DynaReportTemplateExportableFieldDocument>()
                        );
                }

                return _savedSelectedExportableFields;
            }
            set
            {
                _savedSelectedExportableFields = value;
                NotifyPropertyChanged(nameof(SavedSelectedExportableFields));
            }
        }

        public DynaReportTemplateExportableFieldsManagerViewModel(DynaReportMapDynaReportTemplate template)
            : base()
        {
            Template = template;
        }

        public override Task OnValidationTickElapsed()
        {
            // Select and Remove availability depends on the command parameter, so it is rechecked
            // on each tick.
            SelectCommand.RaiseCanExecuteChanged();
            RemoveCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        private void Select(DynaReportMapDynaReportTemplateExportableField dynaReportMapDynaReportTemplateExportableField)
        {
            // Clearing the highlight first means the save step has no name to re-highlight.
            SelectedModel = null;

            // Adds without a duplicate check of its own; CanSelect blocks a field whose Name is
            // already present.
            SelectedExportableFields.Add(dynaReportMapDynaReportTemplateExportableField);
            _resetSavedSelectedExportableFields();

            RemoveCommand.RaiseCanExecuteChanged();
            SelectCommand.RaiseCanExecuteChanged();
        }
        private bool CanSelect(DynaReportMapDynaReportTemplateExportableField dynaReportMapDynaReportTemplateExportableField)
        {
            if (dynaReportMapDynaReportTemplateExportableField is null)
            {
                return false;
            }

            // Matches by Name, so a different object with an equal Name counts as already
            // selected.
            return SelectedExportableFields.Any(x => x.Name == dynaReportMapDynaReportTemplateExportableField.Name) == false;
        }
        private bool CanRemove(DynaReportMapDynaReportTemplateExportableField dynaReportMapDynaReportTemplateExportableField)
        {
            if (dynaReportMapDynaReportTemplateExportableField is null)
            {
                return false;
            }

            return SelectedExportableFields.Any(x => x.Name == dynaReportMapDynaReportTemplateExportableField.Name);
        }
        private void Remove(DynaReportMapDynaReportTemplateExportableField dynaReportMapDynaReportTemplateExportableField)
        {
            SelectedModel = null;

            // Removes using the collection's own equality for the passed object, while CanRemove
            // matched only by Name.
            SelectedExportableFields.Remove(dynaReportMapDynaReportTemplateExportableField);
            _resetSavedSelectedExportableFields();

            RemoveCommand.RaiseCanExecuteChanged();
            SelectCommand.RaiseCanExecuteChanged();
        }

        private bool CanMoveUp()
        {
            if (SelectedModel is null)
            {
                return false;
            }

            // SelectedModel is a document object, so its place in the working list is found
            // through the first entry with the same Name.
            var selectedModel = SelectedExportableFields.FirstOrDefault(x => x.Name == SelectedModel.Name);
            
            if (selectedModel is null)
            {
                return false;
            }

            // With the match at index 0 this returns false; at index 2 it returns true.
            return SelectedExportableFields.IndexOf(selectedModel) > 0;
        }
        private void MoveUp()
        {
            // Precondition: SelectedModel is set and its match is not first, as CanMoveUp checks.
            var selectedModel = SelectedExportableFields.FirstOrDefault(x => x.Name == SelectedModel.Name);
            
            if (selectedModel != null)
            {
                var index = SelectedExportableFields.IndexOf(selectedModel);
                // For index 3, the field goes to 2 and the field that was at 2 shifts to 3.
                SelectedExportableFields.Move(index, index - 1);

                _resetSavedSelectedExportableFields();
                ReloadCommands();
            }
        }
        private bool CanMoveDown()
        {
            if (SelectedModel is null)
            {
                return false;
            }

            var selectedModel = SelectedExportableFields.FirstOrDefault(x => x.Name == SelectedModel.Name);
            
            if (selectedModel is null)
            {
                return false;
            }

            // With four fields, only indices 0 to 2 can move down.
            return SelectedExportableFields.IndexOf(selectedModel) < SelectedExportableFields.Count - 1;
        }
        private void MoveDown()
        {
            // Precondition: SelectedModel is set and its match is not last, as CanMoveDown checks.
            var selectedModel = SelectedExportableFields.FirstOrDefault(x => x.Name == SelectedModel.Name);
            
            if (selectedModel != null)
            {
                var index = SelectedExportableFields.IndexOf(selectedModel);
                SelectedExportableFields.Move(index, index + 1);

                _resetSavedSelectedExportableFields();
                ReloadCommands();
            }
        }

        /// <summary>
        /// Saves the current order, then reloads the saved documents and restores the highlight by
        /// name.
        /// </summary>
        private void _resetSavedSelectedExportableFields()
        {
            // The name is taken before the reset, because SelectedModel points into the old saved
            // list.
            string selectedModelName = SelectedModel?.Name;

            // Passes the current ordered selection together with the saved documents as they were
            // before this change.
            DynaReportsManager.SaveCurrentExportableFieldsConfiguration
            (
                template: Template,
                selectedDynaReportMapDynaReportTemplateExportableFields: SelectedExportableFields.ToList(),
                dynaReportTemplateExportableFieldDocuments: SavedSelectedExportableFields.ToList()
            );

            // The backing field is cleared directly, so the next getter read reloads from the
            // manager; the notification makes bound views read it again.
            _savedSelectedExportableFields = null;
            NotifyPropertyChanged(nameof(SavedSelectedExportableFields));

            if (!String.IsNullOrEmpty(selectedModelName))
            {
                // If no saved document has that name, the highlight becomes null; going through
                // the setter also refreshes the move commands.
                SelectedModel = SavedSelectedExportableFields.FirstOrDefault(x => x.Name == selectedModelName);
            }
        }
    }
}
