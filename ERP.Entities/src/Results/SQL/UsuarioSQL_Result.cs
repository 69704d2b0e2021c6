
/*
 * Describes a database principal: its name, id and type text, an attached role's name and
 * description, an owner id and a disabled flag, the last two nullable.
 */
namespace ERP.Entities.Results.SQL
{
    public class UsuarioSQL_Result
    {
        public string name { get; set; }
        public int principal_id { get; set; }
        public string type_desc { get; set; }
        public string nameRole { get; set; }
        public string descripRole { get; set; }
        public int? owning_principal_id { get; set; }
        public bool? is_disabled { get; set; }
    }
}
