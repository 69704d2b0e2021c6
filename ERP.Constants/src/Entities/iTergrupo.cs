/*
 * Declares one membership of a tercero in a group, with a predet flag.
 */
namespace ERP.Constants.Entities
{
    public interface itergrupo
    {
        string grupoterID { get; set; }
        int id { get; set; }
        bool predet { get; set; }
        string terceroID { get; set; }
    }
}
