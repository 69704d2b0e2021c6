namespace ERP.Constants
{
    /// <summary>
    /// Field lengths shared by the entities' [StringLength] limits (the fixed-asset tables: codes of
    /// 50 characters, names of 70).
    /// </summary>
    public static class ConstantLongitudCampo
    {
        public const int Len50 = 50;
        public const int Len70 = 70;
    }
}
