namespace ERP.Core.UserControls.ItemsGrid
{
    /// <summary>
    /// Representation of a visible linkage between two widgets.
    /// </summary>
    public class WdgLinkData
    {
        private ItemData _wdgFrom;
        private ItemData _wdgTo;

        /// <summary>
        /// Direction matters: the link runs from the first widget's output point to the second's
        /// input point.
        /// </summary>
        public WdgLinkData(ItemData wdgFrom, ItemData wdgTo)
        {
            _wdgFrom = wdgFrom;
            _wdgTo = wdgTo;
        }

        /// <summary>
        /// Draw the linkage between both widgets.
        /// </summary>
        public void Draw(ItemsGrid grid)
        {
           
        }
    }
}
