/*
 * Dialog model for creating an intervention. It exposes two inner lists over the entity's
 * checklist rows and intervention rows, sharing the dialog's DbContext, plus combo dictionaries
 * that are loaded once from their models and cached. Picking a machine clears the section and
 * invalidates the section list. Picking a checklist replaces the intervention's checklist rows
 * with unchecked copies of the chosen checklist's rows. Checking or unchecking a checklist row
 * calls OnCheckListRowChecked, which adds or subtracts that row's product quantity in the
 * intervention rows. SaveAsync stores the model through the DbContext, refreshes the source list
 * and reports the result in a snackbar.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class InterventionAddViewModel : BaseAddViewModel<InterventionModel, Intervention>
    {
        //Inner views
        private InterventionCheckListRowsInnerEditableListViewModel _interventionCheckListRowsInnerEditableListViewModel;
        public InterventionCheckListRowsInnerEditableListViewModel InterventionCheckListRowsInnerEditableListViewModel
        {
            get
            {
                if (_interventionCheckListRowsInnerEditableListViewModel == null)
                {
                    // Wraps the entity's own checklist rows collection and passes
                    // OnCheckListRowChecked as the callback, so ticking a row in this list adjusts
                    // the intervention rows.
                    _interventionCheckListRowsInnerEditableListViewModel = new InterventionCheckListRowsInnerEditableListViewModel(this.Model.Entity.InterventionCheckList.InterventionCheckListRows, this.DbContext, this.OnCheckListRowChecked);
                    return _interventionCheckListRowsInnerEditableListViewModel;
                }
                else
                {
                    return _interventionCheckListRowsInnerEditableListViewModel;
                }
            }
        }


        private InterventionRowsInnerEditableListViewModel _interventionRowsInnerEditableListViewModel;
        public InterventionRowsInnerEditableListViewModel InterventionRowsInnerEditableListViewModel
        {
            get
            {
                if (_interventionRowsInnerEditableListViewModel == null)
                {
                    // Edits the entity's InterventionRows directly; the callback re-raises
                    // PeopleInvolved on the model, whose value depends on these rows.
                    _interventionRowsInnerEditableListViewModel = new InterventionRowsInnerEditableListViewModel(this.Model.Entity.InterventionRows, this.DbContext, 
                        () => { this.Model.NotifyPropertyChanged(nameof(this.Model.PeopleInvolved)); });
                    return _interventionRowsInnerEditableListViewModel;
                }
                else
                {
                    return _interventionRowsInnerEditableListViewModel;
                }
            }
        }


        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        // Loaded on first read from machines not flagged deleted, keyed by Id,
                        // each shown as "Code - Description"; for example code M1 and description
                        // Press give "M1 - Press".
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = $"{x.Code} - {x.Description}"
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }


        public bool IsMachineSectionsComboEnabled
        {
            get 
            {
                // IsNullOrZero treats both null and 0 as no machine, so the section combo is
                // enabled only for a real machine id.
                return !this.Model.Entity.MachineId.IsNullOrZero();
            }
        }


        private Dictionary<int, string> _machineSectionsComboItems;
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using (var machineSectionModel = new MachineSectionModel())
                    {
                        // Filters by the MachineId current at first read and orders by Name, with
                        // null names shown as empty text; the cache holds until the MachineId
                        // setter clears it.
                        _machineSectionsComboItems = machineSectionModel.GetEntities(x => x.MachineId == this.Model.Entity.MachineId && !x.IsDeleted).OrderBy(x => x.Name).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Name ?? ""
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machineSectionsComboItems;
            }
        }


        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        // Users not flagged deleted, keyed by Id with Username as text (empty when
                        // null); Role is passed as an included navigation.
                        this._userComboItems = userModel
                            .GetEntities(x => !x.isDeleted, new List<string> { nameof(Database.Authentication.User.Role) })
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Username ?? ""
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }


        private Dictionary<int, string> _problemStatesComboItems;
        public Dictionary<int, string> ProblemStatesComboItems
        {
            get
            {
                if (_problemStatesComboItems == null)
                {
                    using (var comboBoxItem = new ComboBoxItemModel())
                    {
                        // Items of the combo box described as "ProblemStates", skipping deleted
                        // ones; each label is resolved from its NameResourceKey through the
                        // application resources.
                        _problemStatesComboItems = comboBoxItem.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProblemStates")
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _problemStatesComboItems;
            }
        }


        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Built with the dialog's Window only; the view model for viewing passes the
                    // intervention's supplier id as well.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Window);
                    return _suppliersSearchListViewModel;
                }
                else
                {
                    return _suppliersSearchListViewModel;
                }
            }
        }


        private CheckListsSearchListViewModel _checkListsSearchListViewModel;
        public CheckListsSearchListViewModel CheckListsSearchListViewModel
        {
            get
            {
                if (_checkListsSearchListViewModel == null)
                {
                    _checkListsSearchListViewModel = new CheckListsSearchListViewModel(this.Window);
                    return _checkListsSearchListViewModel;
                }
                else
                {
                    return _checkListsSearchListViewModel;
                }
            }
            set
            {
                // Stores the instance without raising a change notification.
                _checkListsSearchListViewModel = value;
            }
        }


        #region Model properties
        /// <summary>
        /// Writes straight to the entity; the setter also keeps the dependent section data in step.
        /// </summary>
        public int? MachineId
        {
            get
            {
                return this.Model.Entity.MachineId;
            }
            set
            {
                Model.Entity.MachineId = value;
                // Sections are filtered by machine, so the old section is cleared and the cached
                // dictionary dropped; the notification below makes the next read query sections of
                // the new machine.
                Model.Entity.MachineSectionId = null;

                NotifyPropertyChanged(nameof(this.MachineId));
                NotifyPropertyChanged(nameof(this.IsMachineSectionsComboEnabled));

                this._machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(this.MachineSectionsComboItems));
            }
        }


        /// <summary>
        /// Held only in the view model; the chosen id is used to copy rows and is not written to
        /// the entity.
        /// </summary>
        private int? _checkListId;
        public int? CheckListId
        {
            get
            {
                return this._checkListId;
            }
            set
            {
                _checkListId = value;

                // Null or 0 leaves the current checklist rows as they are.
                if (this._checkListId.IsNullOrZero() == false)
                {
                    // Each current row leaves the entity's collection and, when the intervention
                    // entity is tracked by the inner list's context, is also removed from that
                    // context's set so a stored row is marked for deletion.
                    foreach (var item in this.InterventionCheckListRowsInnerEditableListViewModel.ModelsList)
                    {
                        this.Model.Entity.InterventionCheckList.InterventionCheckListRows.Remove(item.Entity);
                        if (this.InterventionCheckListRowsInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
                        {
                            this.InterventionCheckListRowsInnerEditableListViewModel.DbContext.InterventionCheckListRows.Remove(item.Entity);
                        }
                    }

                    // A separate short-lived context reads the template; AsNoTracking keeps the
                    // template checklist out of change tracking, and First throws when no
                    // checklist has this id.
                    using (var dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        CheckList checkList = dbContext.CheckLists
                            .Include(nameof(CheckList.CheckListRows))
                            .Where(x => x.Id == this._checkListId)
                            .AsNoTracking()
                            .First();

                        // Description and type are copied from the template onto the
                        // intervention's own checklist.
                        this.Model.Entity.InterventionCheckList.Description = checkList.Description;
                        this.Model.Entity.InterventionCheckList.TypeId = checkList.TypeId;

                        // Copies are numbered in template order over non-deleted rows only;
                        // template rows A, B (deleted), C give A index 0 and C index 1.
                        int index = 0;
                        foreach (var row in checkList.CheckListRows.Where(x => x.IsDeleted == false))
                        {
                            // Copies start unchecked and not failed, so no product quantities
                            // reach the intervention rows until a row is ticked.
                            var interventionCheckListRow = new InterventionCheckListRow
                            {
                                Description = row.Description,
                                ProductId = row.ProductId,
                                Quantity = row.Quantity,

                                IsChecked = false,
                                IsFailed = false,

                                Index = index++
                            };

                            this.Model.Entity.InterventionCheckList.InterventionCheckListRows.Add(interventionCheckListRow);
                        }
                    }

                    // The inner list is told to re-read its rows after the collection was
                    // replaced.
                    this.InterventionCheckListRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(this.InterventionCheckListRowsInnerEditableListViewModel.ModelsList));
                }
            }
        }
        #endregion Model properties



        /*** Constructors ***/
        public InterventionAddViewModel(IEditableListViewModel<InterventionModel, Intervention> editableListViewModel,
            InterventionModel entityModel) : base(editableListViewModel, entityModel)
        {
            
        }



        /*** Methods ***/
        public async override Task<bool> SaveAsync()
        {
            // A null result is treated as a failed save in both checks below.
            var createdIntervention = this.Model.Save(this.DbContext);

            if (createdIntervention != null)
            {
                // The null-conditional operator skips the refresh when no source list is set.
                this.SourceEditableListViewModel?.Filter();
            }

            if (createdIntervention != null)
            {
                // The snackbar message is queued through the Window's dispatcher so it runs on the
                // UI thread.
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }


        // Actualizar los recursos necesarios al marcar/desmarcar una linea de la checklist
        public void OnCheckListRowChecked(InterventionCheckListRow interventionCheckListRow)
        {
            // Rows without a product (null or 0) have no resources to update.
            if (interventionCheckListRow.ProductId.IsNullOrZero() == true)
            {
                return;
            }

            // Only the first non-deleted intervention row for the same product is adjusted.
            var interventionRow = this.Model.Entity.InterventionRows.FirstOrDefault(x => x.ProductId == interventionCheckListRow.ProductId && x.IsDeleted == false);
            // Checking a row with Quantity 3 when a row for the product holds 5 gives 8; with no
            // such row a new one with 3 is added. A null Quantity counts as 0.
            if (interventionCheckListRow.IsChecked == true)
            {
                if (interventionRow != null)
                {
                    interventionRow.Quantity += interventionCheckListRow.Quantity ?? 0;
                }
                else
                {
                    this.Model.Entity.InterventionRows.Add(new InterventionRow
                    {
                        ProductId = interventionCheckListRow.ProductId ?? 0,
                        Quantity = interventionCheckListRow.Quantity ?? 0
                    });
                }
            }
            else
            {
                if (interventionRow != null)
                {
                    // Unchecking subtracts; with no matching row there is nothing to subtract.
                    interventionRow.Quantity -= interventionCheckListRow.Quantity ?? 0;
                }
            }

            // A row whose quantity falls to 0 or below is dropped, for example 3 minus 3. A row
            // just created above is not in interventionRow, so it is not checked here.
            if (interventionRow != null && interventionRow.Quantity <= 0)
            {
                this.Model.Entity.InterventionRows.Remove(interventionRow);
                // A row the context does not track only leaves the collection; a tracked one is
                // also removed from the set so it is deleted on save.
                if (this.InterventionRowsInnerEditableListViewModel.DbContext.Entry(interventionRow).State != System.Data.Entity.EntityState.Detached)
                {
                    this.InterventionRowsInnerEditableListViewModel.DbContext.InterventionRows.Remove(interventionRow);
                }
            }

            // PeopleInvolved and the inner rows list are re-raised so the view shows the changed
            // rows.
            this.Model.NotifyPropertyChanged(nameof(this.Model.PeopleInvolved));
            this.InterventionRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(this.InterventionRowsInnerEditableListViewModel.ModelsList));
        }
    }
}
