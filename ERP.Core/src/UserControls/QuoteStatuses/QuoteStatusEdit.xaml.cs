/*
 * Code-behind for editing a quote status. Given an id, it binds a QuoteStatusEditViewModel, with
 * null as the first argument, before the view is built; without an id it only builds the view.
 */
#region Usings

using System.Windows.Controls;

using ERP.Core.ViewModels;

#endregion

namespace ERP.Core.UserControls.QuoteStatuses
{
    public partial class QuoteStatusEdit : UserControl, DynaUserControl
    {
        #region Constructors

        public QuoteStatusEdit()
        {
            InitializeComponent();
        }

        public QuoteStatusEdit(int quoteStatusId)
        {
            DataContext = new QuoteStatusEditViewModel(null, quoteStatusId);
            InitializeComponent();
        }

        #endregion
    }
}
