namespace ERP.Database
{
    /// <summary>
    /// Kind of a requirement, stored in Requirement.Type: raised by a production order row (the
    /// default), entered by hand, a double-safety stock top-up, or an external/internal stock alarm.
    /// </summary>
    public enum RequirementTypeEnum
    {
        Production = 0,
        Manual = 1,
        DoubleSafety = 2,
        EXTERNAL = 3,
        INTERNAL = 4
    }
}
