namespace ERP.Entities.Results.Article
{
    /// <summary>
    /// Holds only the article key as a foreign key field.
    /// </summary>
    public class ArticuloFKField
    {
        //Id de la tabla Articulo.
        public string articuloID { get; set; }
    }
}
