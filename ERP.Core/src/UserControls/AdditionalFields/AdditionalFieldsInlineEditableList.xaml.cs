using System.Windows.Controls;

namespace ERP.Core.UserControls.AdditionalFields
{
    /// <summary>
    /// The custom field values of one record, edited in place; the data context is set by the host.
    /// </summary>
    public partial class AdditionalFieldsInlineEditableList : UserControl, DynaUserControl
    {
        public AdditionalFieldsInlineEditableList()
        {
            this.InitializeComponent();
        }
    }
}
