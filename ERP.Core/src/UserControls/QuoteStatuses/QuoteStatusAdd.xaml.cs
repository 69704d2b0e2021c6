/*
 * Code-behind for adding a quote status. The parameterless constructor only builds the view. The
 * model constructor binds a QuoteStatusAddViewModel, passing null as the first argument, before
 * InitializeComponent runs.
 */
#region Usings

using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

#endregion

namespace ERP.Core.UserControls.QuoteStatuses
{
    public partial class QuoteStatusAdd : UserControl, DynaUserControl
    {
        #region Constructors

        public QuoteStatusAdd()
        {
            InitializeComponent();
        }

        public QuoteStatusAdd(QuoteStatusModel model)
        {
            DataContext = new QuoteStatusAddViewModel(null, model);
            InitializeComponent();
        }

        #endregion
    }
}
