namespace ERP.Core
{
    /// <summary>
    /// Drawing types compared with Bom.Type beyond the stored codes of BomType (0-7): an
    /// accessory drawing takes the next code.
    /// </summary>
    public static class DrawingType
    {
        public const int teAccessorio = 8;
    }
}
