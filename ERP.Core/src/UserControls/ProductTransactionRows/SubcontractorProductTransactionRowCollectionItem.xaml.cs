/*
 * Item template for one subcontractor product transaction row in a collection; the code-behind
 * only loads its XAML and leaves the DataContext to the XAML or parent.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.UserControls.Styles.Components;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    /// <summary>
    /// Interaction logic for SubcontractorProductTransactionRowCollectionItem.xaml
    /// </summary>
    public partial class SubcontractorProductTransactionRowCollectionItem : UserControl, DynaUserControl
    {
        public SubcontractorProductTransactionRowCollectionItem()
        {
            InitializeComponent();
        }
    }
}
