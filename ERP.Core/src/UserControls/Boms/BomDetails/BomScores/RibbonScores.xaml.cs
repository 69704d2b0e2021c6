/*
 * Code-behind for a user control with no handlers or state of its own; the constructor only builds
 * the XAML layout through InitializeComponent.
 */
using ERP.Core.UserControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace ERP.Core.UserControls.Boms.BomDetails.BomScores
{
    /// <summary>
    /// Logica di interazione per RibbonScores.xaml
    /// </summary>
    public partial class RibbonScores : DynaUserControl
    {
        public RibbonScores()
        {
            InitializeComponent();
        }
    }
}
