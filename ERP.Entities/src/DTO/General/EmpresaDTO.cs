using Fennetix.Common.Core;

namespace ERP.Entities.DTO.General
{
    /// <summary>
    /// Company entity with its city name, which is read from a separate database.
    /// </summary>
    public class EmpresaDTO
    {
        public empresa empresa { get; set; }
        public string nomciudad { get; set; }//Nombre de la ciudad que viene de la DB1
    }
}
