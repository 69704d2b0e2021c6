/*
 * Code-behind for a user control whose constructor only builds the XAML layout; it has no handlers
 * or state, so its behavior comes from the markup and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ERP.Core.UserControls;
using ERP.Core.ViewModels.BomScoreTypes;

namespace ERP.Core.UserControls.Boms.BomDetails.BomScores
{
    /// <summary>
    /// Logica di interazione per CuttingBomScores.xaml
    /// </summary>
    public partial class CuttingBomScores : DynaUserControl
    {
        public CuttingBomScores()
        {
            InitializeComponent();
        }
    }
}
