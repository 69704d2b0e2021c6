/*
 * Delete view model for a production order row in material picking. It runs the base deletion and
 * then re-filters the source list so the grid reloads its rows.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Data.Entity;
using System.Security.Policy;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class MaterialPickingDeleteViewModel : BaseDeleteViewModel<ProductionOrderRowModel, ProductionOrderRow> 
    {
        public MaterialPickingDeleteViewModel(IEditableListViewModel<ProductionOrderRowModel, ProductionOrderRow> editableListViewModel, ProductionOrderRowModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
