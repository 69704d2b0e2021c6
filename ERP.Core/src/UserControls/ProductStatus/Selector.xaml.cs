/*
 * A BaseSelector for product statuses whose default binding path points at a status id.
 */
using ERP.Core.UserControls.Selectors;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductStatus
{
    /// <summary>
    /// Logica di interazione per Selector.xaml
    /// </summary>
    public partial class Selector : BaseSelector
    {
        /// <summary>
        /// The path is resolved step by step: Model, then its Entity, then that entity's StatusId.
        /// </summary>
        public override string GetDefaultBindingPath()
        {
            return "Model.Entity.StatusId";
        }

        public Selector()
        {
            InitializeComponent();
        }
    }
}
