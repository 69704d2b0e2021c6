/*
 * Recap panel for Bom estimates; the constructor only builds the XAML, so bound values arrive
 * through a DataContext set elsewhere.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.Headers
{
    /// <summary>
    /// Logica di interazione per BomEstimatesRecap.xaml
    /// </summary>
    public partial class BomEstimatesRecap : UserControl
    {
        public BomEstimatesRecap()
        {
            InitializeComponent();
        }
    }
}
