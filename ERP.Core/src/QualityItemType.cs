namespace ERP.Core
{
    /// <summary>
    /// Kinds of quality a quality item (QualityItem.QualityType) can be, as the quality lookups
    /// compare them.
    /// </summary>
    public enum QualityItemType
    {
        Prototype = 1,
        Generic = 2
    }
}
