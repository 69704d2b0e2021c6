/*
 * Edits one intervention: the constructor loads the entity with its machine, section, intervention
 * rows and checklist rows eagerly, and exposes combo dictionaries and child list view models that
 * are built on first access and then cached. The two inner editable lists share this view model's
 * DbContext, so changes made through them land in the same tracked entity graph that SaveAsync
 * persists through Model.Save. Ticking or unticking a checklist row calls back into
 * OnCheckListRowChecked, which adds or subtracts that product's quantity on the matching
 * intervention row. Changing MachineId clears the section and drops the cached section list so it
 * is queried again for the new machine.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.Dictionary;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Models = ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class InterventionEditViewModel : BaseEditViewModel<InterventionModel, Intervention>
    {
        #region Advanced Add/Edit

        #region Command Construction
        private DelegateCommand _advancedSaveCommand;
        public DelegateCommand AdvancedSaveCommand
        {
            get
            {
                // The command is created on first read and then reused; its CanExecute predicate
                // defers to AdvancedCanSave on every query.
                return _advancedSaveCommand ?? (_advancedSaveCommand = new DelegateCommand(param =>
                {
                    AdvancedSaveCommandAction();
                }, param => AdvancedCanSave()));
            }
        }

        private DelegateCommand _advancedCancelCommand;
        public DelegateCommand AdvancedCancelCommand
        {
            get
            {
                // Built the same way as AdvancedSaveCommand, with AdvancedCanCancel as the
                // CanExecute predicate.
                return _advancedCancelCommand ?? (_advancedCancelCommand = new DelegateCommand(param =>
                {
                    AdvancedCancelCommandAction();
                }, param => AdvancedCanCancel()));
            }
        }

        #endregion

        #region Getters/Setters

        private ProblemsEditableListViewModel _rowsProblemsEditableListViewModel;
        public ProblemsEditableListViewModel RowsProblemsEditableListViewModel
        {
            get
            {
                return _rowsProblemsEditableListViewModel;
            }//get
            set
            {
                _rowsProblemsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(RowsProblemsEditableListViewModel));
            }
        }//RowsProblemsEditableListViewModel

        private ProblemsEditableListViewModel _headerProblemsEditableListViewModel;
        public ProblemsEditableListViewModel HeaderProblemsEditableListViewModel
        {
            get
            {
                return _headerProblemsEditableListViewModel;
            }//get
            set
            {
                _headerProblemsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(HeaderProblemsEditableListViewModel));
            }
        }//HeaderProblemsEditableListViewModel


        private bool _flagAll;
        public bool FlagAll
        {
            get
            {
                return _flagAll;
            }//get
            set
            {
                _flagAll = value;
                NotifyPropertyChanged(nameof(FlagAll));
            }
        }//FlagAll



        #endregion

        #region PropertyChanged
        private void onRowProblemModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }//onRowProblemModelPropertyChanged

        private void onHeaderProblemModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }//onHeaderProblemModelPropertyChanged
        #endregion

        #region Methods
        public bool AdvancedCanSave()
        {
            return true;
        }//AdvancedCanSave

        public void AdvancedSaveCommandAction()
        {
            // BeforeSave can veto the save; AfterSave runs only when both BeforeSave and
            // AdvancedSave return true.
            if (!BeforeSave())
                return;
            if (!AdvancedSave())
                return;
            AfterSave();
        }//AdvancedSaveCommandAction

        public bool AdvancedSave()
        {
            return false;
        }//AdvancedSave

        public bool AdvancedCanCancel()
        {
            return true;
        }//AdvancedCanCancel

        public void AdvancedCancelCommandAction()
        {
            // BeforeCancel can veto; otherwise the dialog is closed first and AfterCancel runs
            // after it.
            if (!BeforeCancel())
                return;
            AdvancedCancel();
            AfterCancel();
        }//AdvancedCancelCommandAction

        public void AdvancedCancel()
        {
            CloseDialog();
        }//AdvancedCancel
        #endregion

        #endregion

        #region Private Fields
        /// <summary>
        /// Each of these caches is null until its property is first read;
        /// _machineSectionsComboItems is also set back to null by the MachineId setter to force a
        /// new query.
        /// </summary>
        private InterventionCheckListRowsInnerEditableListViewModel _interventionCheckListRowsInnerEditableListViewModel;
        private InterventionRowsInnerEditableListViewModel _interventionRowsInnerEditableListViewModel;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _machineSectionsComboItems;
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _problemStatesComboItems;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CheckListsSearchListViewModel _checkListsSearchListViewModel;
        #endregion

        #region Public Properties

        public InterventionCheckListRowsInnerEditableListViewModel InterventionCheckListRowsInnerEditableListViewModel
        {
            get
            {
                // Built on first read, so Model must already be set, as the constructor does; it
                // edits the loaded checklist rows in the shared DbContext and reports each tick
                // through OnCheckListRowChecked.
                if (_interventionCheckListRowsInnerEditableListViewModel == null)
                    _interventionCheckListRowsInnerEditableListViewModel = new InterventionCheckListRowsInnerEditableListViewModel(Model.Entity.InterventionCheckList.InterventionCheckListRows, DbContext, OnCheckListRowChecked);
                return _interventionCheckListRowsInnerEditableListViewModel;
            }//get
        }//InterventionCheckListRowsInnerEditableListViewModel        

        public InterventionRowsInnerEditableListViewModel InterventionRowsInnerEditableListViewModel
        {
            get
            {
                // Works on the entity's InterventionRows in the shared DbContext; the callback it
                // receives raises PeopleInvolved on the model so bindings to that value refresh.
                if (_interventionRowsInnerEditableListViewModel == null)
                    _interventionRowsInnerEditableListViewModel = new InterventionRowsInnerEditableListViewModel(Model.Entity.InterventionRows, DbContext, () => Model.NotifyPropertyChanged(nameof(Models.InterventionModel.PeopleInvolved)));
                return _interventionRowsInnerEditableListViewModel;
            }//get
        }//InterventionRowsInnerEditableListViewModel

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Queried once per view model; only machines not flagged deleted are
                        // listed, keyed by Id and labelled "Code - Description", e.g. Code "M01"
                        // and Description "Press" give "M01 - Press".
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = $"{x.Code} - {x.Description}"
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }//get        

        public bool IsMachineSectionsComboEnabled
        {
            get
            {
                // The section combo is disabled while MachineId is null or 0, that is while no
                // machine is chosen.
                return !Model.Entity.MachineId.IsNullOrZero();
            }//get
        }//get

        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using (MachineSectionModel machineSectionModel = new MachineSectionModel())
                    {
                        // MachineId is read at the moment the cache is built, which is why the
                        // MachineId setter clears this cache; sections are ordered by Name and a
                        // null Name shows as an empty string.
                        _machineSectionsComboItems = machineSectionModel.GetEntities(x => x.MachineId == Model.Entity.MachineId && !x.IsDeleted).
                            OrderBy(x => x.Name).Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Name ?? ""
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machineSectionsComboItems;
            }
        }//get        

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (Models.UserModel userModel = new Models.UserModel())
                    {
                        // Lists users not flagged deleted, with the Role navigation included,
                        // labelled by Username or an empty string when it is null.
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new System.Collections.Generic.List<string> { "Role" }).Select(x => new
                        {
                            Key = x.Id,
                            Value = $"{x.Username ?? ""}"
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }//get        

        public Dictionary<int, string> ProblemStatesComboItems
        {
            get
            {
                if (_problemStatesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only items belonging to the combo whose Description is "ProblemStates"
                        // are listed, each labelled with the resource text for its
                        // NameResourceKey.
                        _problemStatesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProblemStates").Select(x => new
                        {
                            Key = x.Id,
                            Value = App.Resources.GetByKey(x.NameResourceKey)
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _problemStatesComboItems;
            }
        }//get        

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // The search list starts from the entity's SupplierId, or 0 when none is set;
                // being cached, it is not re-seeded if SupplierId changes later.
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId ?? 0, Window);
                return _suppliersSearchListViewModel;
            }//get
        }//SuppliersSearchListViewModel

        public CheckListsSearchListViewModel CheckListsSearchListViewModel
        {
            get
            {
                if (_checkListsSearchListViewModel == null)
                    _checkListsSearchListViewModel = new CheckListsSearchListViewModel(Window);
                return _checkListsSearchListViewModel;
            }//get
            set
            {
                // Replaces the cached search list without raising a change notification.
                _checkListsSearchListViewModel = value;
            }//set
        }//CheckListsSearchListViewModel

        public int? MachineId
        {
            get
            {
                return Model.Entity.MachineId;
            }//get
            set
            {
                // The old section belongs to the previous machine, so it is cleared together with
                // the machine change.
                Model.Entity.MachineId = value;
                Model.Entity.MachineSectionId = null;
                NotifyPropertyChanged(nameof(MachineId));
                NotifyPropertyChanged(nameof(IsMachineSectionsComboEnabled));
                // Dropping the cache before the notification makes the combo's next read query
                // sections of the new machine instead of returning the old list.
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }//set
        }//get        
        #endregion

        #region Constructors
        public InterventionEditViewModel(IEditableListViewModel<InterventionModel, Intervention> editableListViewModel,
            int interventionId) :
            base(editableListViewModel, interventionId)
        {
            // The include paths load the rows' product, purchase order row and purchase contract
            // row and the checklist rows' product together with the intervention, in the same
            // DbContext the inner lists later use.
            Model = new InterventionModel(interventionId, DbContext,
                new List<string> { nameof(Intervention.Machine), nameof(Intervention.MachineSection),
                    $"{nameof(Intervention.InterventionRows)}.{nameof(InterventionRow.Product)}",
                    $"{nameof(Intervention.InterventionRows)}.{nameof(InterventionRow.PurchaseOrderRow)}",
                    $"{nameof(Intervention.InterventionRows)}.{nameof(InterventionRow.PurchaseContractRow)}",
                    $"{nameof(Intervention.InterventionCheckList)}.{nameof(InterventionCheckList.InterventionCheckListRows)}.{nameof(InterventionCheckListRow.Product)}"});
        }//constructor

        /// <summary>
        /// Save command
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Model.Save returns the saved entity, or null, which is treated as a failure.
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                //notification
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                //notification
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }//Save

        /// <summary>
        /// Keeps intervention rows in step with the checklist: ticking a row adds its quantity to
        /// the row for the same product, unticking subtracts it, and a row that reaches zero or
        /// less is removed. Example: an existing row for a product has quantity 5 and the checklist
        /// row has quantity 3; ticking gives 8, unticking brings it back to 5; with a checklist
        /// quantity of 5, unticking brings it to 0 and the row is removed.
        /// </summary>
        public void OnCheckListRowChecked(InterventionCheckListRow interventionCheckListRow)
        {
            // Checklist rows without a product (null or 0) have no intervention row to adjust.
            if (interventionCheckListRow.ProductId.IsNullOrZero())
                return;

            // Only a non-deleted row with the same product is matched; if several exist, the first
            // one gets the change.
            var interventionRow = Model.Entity.InterventionRows.FirstOrDefault(x => x.ProductId == interventionCheckListRow.ProductId && !x.IsDeleted);
            if (interventionCheckListRow.IsChecked)
            {
                if (interventionRow != null)
                {
                    // A null checklist quantity counts as 0, so the row is left unchanged.
                    interventionRow.Quantity += interventionCheckListRow.Quantity ?? 0;
                }
                else
                {
                    //We don't have the product in the row
                    Model.Entity.InterventionRows.Add(new InterventionRow
                    {
                        ProductId = interventionCheckListRow.ProductId ?? 0,
                        Quantity = interventionCheckListRow.Quantity ?? 0
                    });
                }
            }
            else
            {
                // Unticking a product with no matching row changes nothing.
                if (interventionRow != null)                
                    interventionRow.Quantity -= interventionCheckListRow.Quantity ?? 0;                
            }

            // With a null interventionRow the lifted comparison yields null, which counts as
            // false, so nothing is removed.
            if (interventionRow?.Quantity <= 0)
            {
                Model.Entity.InterventionRows.Remove(interventionRow);
                // A row the context tracks is also removed from the DbSet so that it is deleted on
                // save; a detached row is not tracked, so dropping it from the collection is
                // enough, and DbSet.Remove would throw on it.
                if (InterventionRowsInnerEditableListViewModel.DbContext.Entry(interventionRow).State != EntityState.Detached)
                    InterventionRowsInnerEditableListViewModel.DbContext.InterventionRows.Remove(interventionRow);
            }

            // Both notifications run after every call so the people count and the rows grid
            // reflect the new quantities.
            Model.NotifyPropertyChanged(nameof(Models.InterventionModel.PeopleInvolved));
            InterventionRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(InterventionRowsInnerEditableListViewModel.ModelsList));
        }

        #endregion
    }//InterventionEditViewModel
} //namespace ERP.Core.ViewModels
