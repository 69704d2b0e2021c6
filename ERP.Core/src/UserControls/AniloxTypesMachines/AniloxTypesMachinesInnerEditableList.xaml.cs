/*
 * An inner editable list of machines for an anilox type; it only loads its XAML, so its data
 * context comes from its host element.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.AniloxTypesMachines;
using ERP.Database;

namespace ERP.Core.UserControls.AniloxTypesMachines
{
    /// <summary>
    /// Interaction logic for AniloxTypesMachinesInnerEditableList.xaml
    /// </summary>
    public partial class AniloxTypesMachinesInnerEditableList : UserControl, DynaUserControl
    {
        public AniloxTypesMachinesInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
