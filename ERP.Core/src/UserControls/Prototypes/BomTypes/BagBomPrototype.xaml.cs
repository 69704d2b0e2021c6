/*
 * Code-behind for a bill-of-materials prototype view; the constructor only loads the markup and
 * sets no data context in code.
 */
using ERP.Core.ViewModels.Prototypes;
using MongoDB.Bson;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Prototypes.BomTypes
{
    /// <summary>
    /// Interaction logic for BagBomPrototype.xaml
    /// </summary>
    public partial class BagBomPrototype
    {
        public BagBomPrototype()
        {
            InitializeComponent();
        }
    }
}
