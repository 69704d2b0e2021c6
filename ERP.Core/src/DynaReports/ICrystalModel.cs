namespace ERP.Core.DynaReports
{
    /// <summary>
    /// A model a Crystal report is built on.
    /// </summary>
    public interface ICrystalModel
    {
    }
}
