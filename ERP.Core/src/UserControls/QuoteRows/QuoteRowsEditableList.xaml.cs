/*
 * Code-behind for the quote rows editable list. It sets no DataContext, so the list binds to
 * whatever view model its host supplies.
 */
using ERP.Core.UserControls.QuoteRows;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;

namespace ERP.Core.UserControls.QuoteRows
{
    public partial class QuoteRowsEditableList : UserControl, DynaUserControl
    {
        public QuoteRowsEditableList()
        {
            InitializeComponent();
        }
    }
}
