/*
 * Code-behind for the quote row add form. The two-argument constructor builds an add view model
 * from the parent inner editable list and the row model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.QuoteRows
{
    public partial class QuoteRowAdd : UserControl, DynaUserControl
    {
        public QuoteRowAdd()
        {
            InitializeComponent();
        }
        public QuoteRowAdd(QuoteRowsInnerEditableListViewModel innerEditableListViewModel, QuoteRowModel model)
        {
            DataContext = new QuoteRowAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
