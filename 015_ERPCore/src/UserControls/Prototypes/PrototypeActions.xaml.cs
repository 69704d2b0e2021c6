using System.Windows;
using System.Windows.Controls;
using ERP.Core.Utilities;
using System.Windows.Media.Effects;
using ERP.Core.ViewModels.Commissions;
using ERP.Core.ViewModels.Views.Commons;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Database.Models;
using ERP.Core.ViewModels.Views.Prototypes;
using ERP.Core.Enums;
using ERP.Core.ViewModels.Prototypes;
using ERP.Core.Dialogs.Messages;
using ERP.Core.Dialogs.Documents;
using ERP.Database.Views;
using ERP.Core.Dialogs.PurchaseOrders;
using ERP.Domain.Models;
using ERP.Core.Dialogs;
using ERP.Core.Dialogs.Prototypes;
using ERP.Core.UserControls.SubViews.PurchaseLimits;
using ERP.Core.Dialogs.Messages.Prototypes;

namespace ERP.Core.UserControls.Prototypes
{
    public partial class PrototypeActions : UserControl
    {
        /// <summary>
        /// Constructor principal.
        /// </summary>
        public PrototypeActions(int prototypeId)
        {
            // Each instance is tied to one prototype id. The actions grid binds to this view model
            // once InitializeComponent runs.
            DataContext = new PrototypeActionsViewModel(prototypeId);

            InitializeComponent();
        }
    }
}
