using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Commissions
{
    /// <summary>
    /// Bindable wrapper around a sales target result row.
    /// </summary>
    public class ObjVenResultadoDTO : BindableBase
    {
        public objvenresultado objvenresultado { get; set; }//Entidad de la base de datos
    }
}
