/*
 * Sets up the export of cost centers. It says which model wraps each entity and which columns can
 * be exported, in a fixed order. Construction passes the models to the base class and then calls
 * LoadUserDynaExportableFields. Column definitions come from LoadExportableFields, which replaces
 * ExportableFields with six entries.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.CostCenters
{
    public class CostCentersExportViewModel : DynaExportViewModel<CostCenterModel, CostCenter>
    {
        #region Constructor

        public CostCentersExportViewModel(IEnumerable<CostCenterModel> modelsList) : base(modelsList)
        {
            LoadUserDynaExportableFields();
        }
        #endregion Constructor

        #region Overrides
        /// <summary>
        /// Wraps each entity in a CostCenterModel. With the default argument, null is passed into
        /// the model.
        /// </summary>
        public override CostCenterModel ModelBuilder(CostCenter entity = null)
        {
            return new CostCenterModel(entity);
        }

        public override void LoadExportableFields()
        {

            // The base call runs first, and then ExportableFields is replaced with the list below,
            // so any fields the base call put there do not remain.
            base.LoadExportableFields();
            // The last argument gives each column's position, from 0 to 5. Level is read from the
            // model, and the other columns are read from the wrapped entity. The last column goes
            // through the FatherCostCenter navigation to reach its Description.
            var exportableFields = new ObservableCollection<DynaExportableField<CostCenter, CostCenterModel>>
            {
                new DynaExportableField<CostCenter, CostCenterModel>(App.Resources.GetByKey("Entities.PalletsInvetoryAdd.Properties.Level.Label"), x => x.Level, 0),
                new DynaExportableField<CostCenter, CostCenterModel>(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), x => x.Entity.Code, 1),
                new DynaExportableField<CostCenter, CostCenterModel>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.Entity.Description, 2),
                new DynaExportableField<CostCenter, CostCenterModel>(App.Resources.GetByKey("Entities.CostCenter.Properties.Department.Label"), x => x.Entity.Department, 3),
                new DynaExportableField<CostCenter, CostCenterModel>(App.Resources.GetByKey("Entities.CostCenter.Properties.Plant.Label"), x => x.Entity.Plant, 4),
                new DynaExportableField<CostCenter, CostCenterModel>(App.Resources.GetByKey("Entities.CostCenter.FatherCostCenter.Label"), x => x.Entity.FatherCostCenter.Description, 5),
            };
            ExportableFields = exportableFields;

        }
        #endregion Overrides
    }
}
