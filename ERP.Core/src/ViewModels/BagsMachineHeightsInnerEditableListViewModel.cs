/*
 * Inner editable list of bags machine heights for one machine, backed by a father collection and a
 * database context handed in by its owner. Add opens an add dialog seeded with a new entity tied
 * to the stored machine id. Edit opens an edit dialog that reuses this list's context.
 * ModelBuilder wraps each entity in a model for display.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BagsMachineHeights;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BagsMachineHeightsInnerEditableListViewModel : BaseInnerEditableListViewModel<BagsMachineHeightModel, BagsMachineHeight>
    {
        private int _machineId;
        public int MachineId
        {
            get { return _machineId; }
            set { _machineId = value; }
        }

        public BagsMachineHeightsInnerEditableListViewModel(ObservableCollection<BagsMachineHeight> fatherCollection,
            ErpDatabaseContainer dbContext, int machineId) : base(fatherCollection, dbContext)
        {
            MachineId = machineId;
        }

        public override void Add(object param)
        {
            // The new entity gets MachineId up front, so it is linked to this machine even though
            // it only joins the father collection when the add dialog saves.
            WindowsManager.OpenWindowDialog(new AddWindow(new BagsMachineHeightAdd(this, new BagsMachineHeightModel(new BagsMachineHeight()
            {
                MachineId = MachineId
            })), false), Window, "BagsMachineHeights.BagsMachineHeightAdd.Title.Label");
        }

        public override void Edit(BagsMachineHeightModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new BagsMachineHeightEdit(this, model, DbContext), false), Window, "BagsMachineHeights.BagsMachineHeightEdit.Title.Label");
        }

        public override void Delete(BagsMachineHeightModel model)
        {
        }

        public override BagsMachineHeightModel ModelBuilder(BagsMachineHeight entity)
        {
            return new BagsMachineHeightModel(entity);
        }
    }
}
