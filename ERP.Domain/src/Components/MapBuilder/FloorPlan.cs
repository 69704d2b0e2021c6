namespace ERP.Domain.Components.MapBuilder
{
    /// <summary>
    /// Represents a floor plan with a location code.
    /// </summary>
    public class FloorPlan
    {
        /// <summary>
        /// Gets or sets the column of the floor plan.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the row of the floor plan.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the location code of the floor plan.
        /// </summary>
        public string LocationCode { get; set; }

    }
}
