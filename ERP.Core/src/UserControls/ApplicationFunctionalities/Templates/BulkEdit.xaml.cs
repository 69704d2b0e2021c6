namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class BulkEdit
    {
        /// <summary>
        /// Template for a screen that edits several records at once, hosting the screen's content.
        /// </summary>
        public BulkEdit()
        {
            InitializeComponent();
        }
    }
}
