/*
 * Backs a dialog for adding hourly machine catalog cost models in bulk, built on the shared
 * bulk-add base from an editable list view model and the collection of models being added. Save
 * and Cancel both only close the dialog, and neither writes to the database in this class. The
 * clear command lets a row reset its three cost figures to zero.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using System.Collections.ObjectModel;
using ERP.Domain.Interfaces.Paginator;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows;
using System.Transactions;
using System.Data.Entity;
using ERP.Core.Helpers;
using CrystalDecisions.Shared;

namespace ERP.Core.ViewModels
{
    public class HourlyMachineCatalogCostsBulkAddViewModel : BaseBulkAddViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost>
    {
        /// <summary>
        /// Created on the first read of ClearMaterialModelCommand and reused after that, so every
        /// binding gets the same command instance.
        /// </summary>
        DelegateCommand _clearMaterialModelCommand;
        public DelegateCommand ClearMaterialModelCommand
        {
            get
            {
                if (_clearMaterialModelCommand == null)
                {
                    _clearMaterialModelCommand = new DelegateCommand((param) =>
                    {
                        // The command parameter is expected to be the row's
                        // HourlyMachineCatalogCostModel, cast with as.
                        ClearMaterialModel(param as HourlyMachineCatalogCostModel);
                    },
                      (param) => true);
                }
                return _clearMaterialModelCommand;
            }
        }

        /// <summary>
        /// Read from application settings on every access rather than cached.
        /// </summary>
        public int PriceDecimalsNumber => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        public HourlyMachineCatalogCostsBulkAddViewModel(IEditableListViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost> editableListViewModel, ObservableCollection<HourlyMachineCatalogCostModel> modelsList)
            : base(editableListViewModel, modelsList)
        {

        }

        public override void Cancel()
        {
            CloseDialog();
        }

        public override bool CanSave() => base.CanSave();

        public override void Save()
        {
            CloseDialog();
        }
        /// <summary>
        /// Sets FixCost, AmortizationCost and VariableCost on the underlying entity to zero and
        /// leaves its other fields as they are.
        /// </summary>
        public void ClearMaterialModel(HourlyMachineCatalogCostModel hourlyMachineCatalogCostModel)
        {
            hourlyMachineCatalogCostModel.Entity.FixCost = 0m;
            hourlyMachineCatalogCostModel.Entity.AmortizationCost = 0m;
            hourlyMachineCatalogCostModel.Entity.VariableCost = 0m;
        }
    }
}
