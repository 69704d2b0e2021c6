/*
 * Adds a new deposit location. Three dictionaries for combo boxes are each built on first read and
 * then cached: location types, warehouses and machines. SaveAsync saves the model through
 * DbContext. It then reloads the location's warehouse together with its locations. If the new row
 * is that warehouse's only non-deleted location, the row becomes the warehouse's default inbound
 * location. A second SaveChangesAsync writes that change before the success message is queued.
 */
using ERP.Core.Models;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class DepositLocationAddViewModel : BaseAddViewModel<DepositLocationModel, DepositLocation>
    {
        /// <summary>
        /// Each cache stays null until its property is first read. After that it is built once and
        /// reused for the life of this view model.
        /// </summary>
        private Dictionary<int, string> _depositTypesComboItems = null;
        private Dictionary<int, string> _depositsComboItems = null;
        private Dictionary<int, string> _machinesComboItems = null;

        #region Properties

        public Dictionary<int, string> DepositTypesComboItems
        {
            get
            {
                if (_depositTypesComboItems == null)
                {
                    // ToDictionary reads every row before the using block disposes the model, so
                    // the cached dictionary does not depend on it.
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps non-deleted items whose combo box Description equals the text
                        // "DepositLocationTypes", as produced by nameof. The ComboBox navigation
                        // is included for that comparison. Each value is the resource text looked
                        // up by the item's NameResourceKey.
                        IEnumerable<ComboBoxItem> comboBoxItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == nameof(Domain.ComboBoxItems.DepositLocationTypes), new List<string> { nameof(ComboBoxItem.ComboBox) });
                        _depositTypesComboItems = comboBoxItems.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositTypesComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        IEnumerable<Deposit> deposits = depositModel.GetEntities(x => !x.IsDeleted);
                        // The display text joins code and description. For example, Code "D1" and
                        // Description "North" give "D1 - North". ToDictionary throws if two rows
                        // share an Id.
                        _depositsComboItems = deposits.Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        IEnumerable<Machine> machines = machineModel.GetEntities(x => !x.IsDeleted);
                        _machinesComboItems = machines.Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }

        #endregion

        public DepositLocationAddViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<DepositLocationModel, DepositLocation> editableListViewModel, DepositLocationModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save takes the error branch below. In that case nothing further
            // is written.
            DepositLocation savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                // The warehouse is read together with its locations through the context the row was
                // saved in, so it is tracked there and the freshly saved row is counted.
                // FirstOrDefault gives null when the warehouse is deleted or missing, and the
                // next line then dereferences it.
                Model.Entity.Deposit = DbContext.Deposits.Include(nameof(Deposit.DepositLocations)).Where(x => x.Id == Model.Entity.DepositId && !x.IsDeleted).FirstOrDefault();

                // For example, if the warehouse had no other non-deleted locations, the count is 1
                // (the row just saved) and it becomes the default. With 2 or more, the default
                // stays as it was.
                if (Model.Entity.Deposit.DepositLocations.Where(x => !x.IsDeleted).Count() == 1)
                {
                    // The warehouse is tracked by DbContext, so the change persists through its
                    // save.
                    Model.Entity.Deposit.DefaultInboundLocationId = Model.Entity.Id;
                }

                // This second save writes the DefaultInboundLocationId change. It also runs when
                // the count check changed nothing.
                await DbContext.SaveChangesAsync();

                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }

        public override async Task CancelAsync()
        {
        }
    }
}
