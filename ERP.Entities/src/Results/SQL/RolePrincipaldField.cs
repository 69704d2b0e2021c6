/*
 * Wraps a single integer role principal id in a settable property.
 */
namespace ERP.Entities.Results.SQL
{
    public class RolePrincipaldField
    {
        public int role_principal_id { get; set; }

    }
}
