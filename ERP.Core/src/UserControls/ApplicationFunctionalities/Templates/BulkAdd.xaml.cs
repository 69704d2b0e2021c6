namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class BulkAdd
    {
        /// <summary>
        /// Template for a screen that adds several records at once, hosting the screen's content.
        /// </summary>
        public BulkAdd()
        {
            InitializeComponent();
        }
    }
}
