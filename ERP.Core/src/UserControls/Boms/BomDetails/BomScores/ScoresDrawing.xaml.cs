/*
 * Code-behind for a user control whose constructor only builds the XAML layout; it defines no
 * handlers or state.
 */
using ERP.Core.ViewModels.BomScoreTypes;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms.BomDetails.BomScores
{
    /// <summary>
    /// Logica di interazione per ScoresDrawing.xaml
    /// </summary>
    public partial class ScoresDrawing : DynaUserControl
    {
        public ScoresDrawing()
        {
            InitializeComponent();
        }
    }
}
