namespace ERP.Constants.Entities
{
    /// <summary>
    /// Entidad para manejar los articulos asociados a promociones (iartspromo).
    /// </summary>
    public interface iartspromo
    {
        /// <summary>
        /// Filter columns such as articuloID, grupoID, lineaID, marcaID and proveedorID select
        /// items. When excluir is true, the matching items are excluded rather than included.
        /// </summary>
        long articulobasevarianteID { get; set; }
        string articuloID { get; set; }
        string bodegaID { get; set; }
        decimal cantidad { get; set; }
        bool excluir { get; set; }
        string grupoID { get; set; }
        int id { get; set; } // No es compartida.
        string lineaID { get; set; }
        string listprecioID { get; set; }
        string marcaID { get; set; }
        /// <summary>
        /// This holds the key of the promocion navigation.
        /// </summary>
        int promocionID { get; set; }
        string proveedorID { get; set; }

        // Propiedades de navegación.
        igrupo grupo { get; set; }
        ipromocion promocion { get; set; }

        // Pubicas del dbContext
        bool DebeReconstruirTodosArts { get; set; }
        bool TodosLosArts { get; set; }
    }
}
