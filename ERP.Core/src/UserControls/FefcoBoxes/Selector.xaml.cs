/*
 * A selector control for FEFCO boxes that tells its base class to bind by default to the path
 * Model.Entity.FefcoBoxId.
 */
namespace ERP.Core.UserControls.FefcoBoxes
{
    using ERP.Core.UserControls.Selectors;

    public partial class Selector : BaseSelector
    {
        public override string GetDefaultBindingPath()
        {
            return "Model.Entity.FefcoBoxId";
        }

        public Selector()
        {
            this.InitializeComponent();
        }
    }
}
