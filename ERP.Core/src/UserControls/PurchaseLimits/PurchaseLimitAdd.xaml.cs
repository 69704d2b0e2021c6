/*
 * Hosts the purchase limit add form; the model-taking constructor binds it to a
 * PurchaseLimitAddViewModel built from that model, passing null as the first argument.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseLimits
{
    public partial class PurchaseLimitAdd : UserControl, DynaUserControl
    {
        public PurchaseLimitAdd()
        {
            InitializeComponent();
        }

        public PurchaseLimitAdd(PurchaseLimitModel model)
        {
            DataContext = new PurchaseLimitAddViewModel(null, model);
            InitializeComponent();
        }
    }
}
