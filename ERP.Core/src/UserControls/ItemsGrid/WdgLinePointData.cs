namespace ERP.Core.UserControls.ItemsGrid
{
    /// <summary>
    /// Representation of a linkage point in the grid. <br/>.
    /// </summary>
    public class WdgLinePointData
    {
        /// <summary>
        /// Fractional values allow points between cells, such as the vertical middle of a widget.
        /// </summary>
        public float Row { get; private set; }
        public float Column { get; private set; }

        /// <summary>
        /// Both values are in grid cell units, not pixels.
        /// </summary>
        public WdgLinePointData(float row, float column)
        {
            Row = row;
            Column = column;
        }

    }
}
