namespace ERP.Core
{
    /// <summary>
    /// Display names of the models' own properties, for [Display(ResourceType = ...)], which reads
    /// them through public static properties.
    /// </summary>
    public static class ResourcesModel
    {
        public static string InkQuantity_gm2 => Properties.Resources.ResourceManager.GetString(nameof(InkQuantity_gm2), Properties.Resources.Culture);

        public static string PaintQuantity_gsm2 => Properties.Resources.ResourceManager.GetString(nameof(PaintQuantity_gsm2), Properties.Resources.Culture);
    }
}
