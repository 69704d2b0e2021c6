namespace ERP.Core.UserControls.FEFCOBoxes
{
    /// <summary>
    /// Interaction logic for FefcoBoxesDynaSearchList.xaml
    /// </summary>
    public partial class FefcoBoxesDynaSearchList
    {
        /// <summary>
        /// DataContext is not set here, so it comes from whatever hosts this control.
        /// </summary>
        public FefcoBoxesDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
