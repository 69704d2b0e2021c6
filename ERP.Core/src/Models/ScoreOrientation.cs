namespace ERP.Core.Models
{
    /// <summary>
    /// Orientations of a BOM score that have no combo box item: a score whose orientation is not
    /// known yet (orientation id 0).
    /// </summary>
    public enum ScoreOrientation
    {
        Undefined = 0
    }
}
