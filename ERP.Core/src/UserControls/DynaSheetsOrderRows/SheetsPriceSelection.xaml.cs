/*
 * Price selection view for sheets. It must be built with the customer, date, quality ids, roll
 * size, sheet dimensions and the optional certification and declaration ids.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SheetsOrderRows;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaSheetsOrderRows
{
    /// <summary>
    /// Logica di interazione per SheetsPriceSelection.xaml
    /// </summary>
    public partial class SheetsPriceSelection : UserControl
    {
        public SheetsPriceSelection(int customerId, DateTime date, int productionQualityId,
            int requestQualityId, int? salesRollSize, int sheetWidth, int sheetLength, int comparisonSheetLength, int? certificationId, int? declarationId)
        {
            // All ten values are handed unchanged to the view model; null ids and a null roll size
            // are passed through as null, and no checks happen here.
            DataContext = new SheetsPriceSelectionViewModel(customerId, date, productionQualityId, requestQualityId, salesRollSize, sheetWidth, sheetLength, comparisonSheetLength, certificationId, declarationId);
            InitializeComponent();
        }
    }
}
