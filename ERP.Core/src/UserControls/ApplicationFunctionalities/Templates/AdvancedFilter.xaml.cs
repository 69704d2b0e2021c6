namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class AdvancedFilter
    {
        /// <summary>
        /// Template for an advanced filter screen, hosting the screen's content.
        /// </summary>
        public AdvancedFilter()
        {
            InitializeComponent();
        }
    }
}
