/*
 * Adds a machine material through a dialog: two combos, work-in-progress materials and movement
 * treatment options, are queried once on first access and cached. Saving writes nothing to the
 * database; it places the entity in the parent inner list's collection and asks that list to
 * refresh, leaving persistence to whatever owns that collection. Cancelling only closes the
 * dialog, on the application's UI thread.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.Dictionary;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class MachineMaterialAddViewModel : BaseAddViewModel<MachineMaterialModel, MachineMaterial>
    {
        #region Private Fields
        private Dictionary<int, string> _materialsComboItems;
        private Dictionary<int, string> _movementTreatmentsComboItems;
        #endregion

        #region Public Properties

        public Dictionary<int, string> MaterialsComboItems
        {
            get
            {
                if (_materialsComboItems == null)
                {
                    using (MaterialModel materialModel = new MaterialModel())
                    {
                        // Only materials that are not flagged deleted and are marked as WIP
                        // materials are offered, labelled "Code - Description".
                        _materialsComboItems = materialModel.GetEntities(x => !x.IsDeleted && x.IsWipMaterial).Select(x => new
                        {
                            Key = x.Id,
                            Value = $"{x.Code} - {x.Description}"
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _materialsComboItems;
            }
        }//get        

        public Dictionary<int, string> MovementTreatmentsComboItems
        {
            get
            {
                if (_movementTreatmentsComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Items come from the combo whose Description is
                        // "MachineMaterialsMovementTreatments", with the ComboBox navigation
                        // included; each label comes from GetByKey with NameResourceKey and Name
                        // as its arguments.
                        _movementTreatmentsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineMaterialsMovementTreatments", new System.Collections.Generic.List<string> { "ComboBox" }).Select(x => new
                        {
                            Key = x.Id,
                            Value = $"{App.Resources.GetByKey(x.NameResourceKey, x.Name)}"
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _movementTreatmentsComboItems;
            }
        }//get        

        #endregion

        #region Constructors

        public MachineMaterialAddViewModel(IEditableListViewModel<MachineMaterialModel, MachineMaterial> editableListViewModel, MachineMaterialModel entityModel) : base(editableListViewModel, entityModel)
        {
        }//constructor              

        public MachineMaterialAddViewModel(BaseInnerEditableListViewModel<MachineMaterialModel, MachineMaterial> innerEditableListViewModel, MachineMaterialModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }//constructor              
        #endregion

        #region Method

        public override async Task CancelAsync()
        {
            // Invoking through Application.Current.Dispatcher makes the dialog close on the UI
            // thread whichever thread calls CancelAsync.
            Application.Current.Dispatcher.Invoke(new Action(() => CloseDialog()));
        }//Cancel

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a repeated save from adding the same entity to the parent
            // collection twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            // The parent list is told ModelsList changed so the new entry shows; SaveAsync always
            // reports success.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        #endregion
    }//MachineMaterialAddViewModel
}//ERP.Core.ViewModels
