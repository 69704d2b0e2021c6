/*
 * Hosts the prototype actions view: the constructor builds a PrototypeActionsViewModel for the
 * given prototype id and sets it as DataContext before the markup loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.Prototypes;
using ERP.Database.Views;

namespace ERP.Core.UserControls.Prototypes
{
    public partial class PrototypeActions : UserControl
    {
        /// <summary>
        /// Constructor principal.
        /// </summary>
        public PrototypeActions(int prototypeId)
        {
            DataContext = new PrototypeActionsViewModel(prototypeId);

            InitializeComponent();
        }
    }
}
