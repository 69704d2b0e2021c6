namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Outcomes a screen reports with the label Entities.Default.Properties.{outcome}.Label.
    /// </summary>
    public enum StateInformation
    {
        Error
    }
}
