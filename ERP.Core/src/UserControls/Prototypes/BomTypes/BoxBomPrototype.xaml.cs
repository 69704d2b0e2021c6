/*
 * Code-behind for another bill-of-materials prototype view; the constructor only builds the markup
 * content, with no code-assigned data context.
 */
using ERP.Core.ViewModels.Prototypes;
using MongoDB.Bson;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Prototypes.BomTypes
{
    /// <summary>
    /// Interaction logic for BoxBomPrototype.xaml
    /// </summary>
    public partial class BoxBomPrototype
    {
        public BoxBomPrototype()
        {
            InitializeComponent();
        }
    }
}
