/*
 * Score type selector whose fixed default path binds the selection to Model.Entity.ScoreTypeId on
 * its data context whenever the markup gives no path.
 */
using ERP.Core.UserControls.Selectors;

namespace ERP.Core.UserControls.ScoreTypes
{
    /// <summary>
    /// Hist:
    /// 2024-05-22 - Overridden GetDefaultBindingPath
    /// </summary>
    public partial class Selector : BaseSelector
    {
        #region Binding

        public override string GetDefaultBindingPath()
        {
            // This override replaces the lookup in DefaultBindingPaths.
            return "Model.Entity.ScoreTypeId";
        }

        #endregion
        #region Lifecycle

        public Selector()
        {
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
