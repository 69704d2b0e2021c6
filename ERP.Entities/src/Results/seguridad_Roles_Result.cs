/*
 * Holds one security role: its name, principal id, type description and role description.
 */
namespace ERP.Entities.Results
{
    public class seguridad_Roles_Result
    {
        public string name { get; set; }

        public int principal_id { get; set; }

        public string type_desc { get; set; }

        public string descripRole { get; set; }
    }
}
