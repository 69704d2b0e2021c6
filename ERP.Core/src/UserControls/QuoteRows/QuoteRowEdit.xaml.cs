/*
 * Code-behind for the quote row edit form. The two-argument constructor builds an edit view model
 * from the parent inner editable list and the row model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.QuoteRows
{
    public partial class QuoteRowEdit : UserControl, DynaUserControl
    {
        public QuoteRowEdit()
        {
            InitializeComponent();
        }
        public QuoteRowEdit(QuoteRowsInnerEditableListViewModel innerEditableListViewModel, QuoteRowModel model)
        {
            DataContext = new QuoteRowEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
