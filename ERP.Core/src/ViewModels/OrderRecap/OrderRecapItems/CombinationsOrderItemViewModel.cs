/*
 * Shows, for one production order row, how many stored corrugator finals exist, and offers a
 * command that opens those finals in a separate window. The count is recomputed from the database
 * on every read of CombinationsNumber. Only an Employee session user can run the command.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionOrderRowFinals;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    public class CombinationsOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        private DelegateCommand _checkAndLoadCombinationsCommand;
        /// <summary>
        /// Created on first access and cached in the field; its can-execute check is
        /// CanCheckAndLoadCombinations.
        /// </summary>
        public DelegateCommand CheckAndLoadCombinationsCommand => _checkAndLoadCombinationsCommand ?? (_checkAndLoadCombinationsCommand = new DelegateCommand(param => CheckAndLoadCombinations(), param => CanCheckAndLoadCombinations()));
        private List<int> _userProductGroups;

        public override bool IsVisible { get => true; set { } }

        public override bool IsActive { get => true; set { } }
        public int CombinationsNumber
        {
            get
            {
                // The lookup key is order number and row number joined by a dot: order 1024, row 3
                // gives "1024.3". The other three filters are null. Nothing is cached, so each
                // read runs the query again.
                return DbContext.GetStoredProductionOrderCorrugatorFinals(Model.OrderNumber + "." + Model.RowNumber, null, null, null).Count();
            }
        }
        public CombinationsOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            _userProductGroups = userProductGroups;
        }
        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }
        public bool CanCheckAndLoadCombinations()
        {
            var userType = SessionHandler.GetUserType();
            // A null user type or any type other than Employee disables the command.
            return userType != null && userType is Database.Authentication.Employee;
        }
        public async Task CheckAndLoadCombinations()
        {
            // The window hosts the finals control for this row's entity id. It opens centered and
            // maximized, with manual sizing so the content does not resize it, and its title is a
            // resource label.
            Child child = new Child(new UserControls.ProductionOrderRowFinals.ProductionOrderRowFinals(Model.Entity.Id));
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Maximized;
            child.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(child, Core.Properties.Resources.BomCorrugatorHistory_BomCorrugatorHistory_Label);
        }
    }
}
