/*
 * Code-behind for a user control with no handlers or state of its own; the constructor only builds
 * the XAML layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ERP.Core.UserControls;

namespace ERP.Core.UserControls.Boms.BomDetails.BomScores
{
    /// <summary>
    /// Logica di interazione per BomScores.xaml
    /// </summary>
    public partial class BomScores : DynaUserControl
    {
        public BomScores()
        {
            InitializeComponent();
        }
    }
}
