/*
 * Carries a document type's code, class and display name.
 */
namespace ERP.Sales.Mobile
{
    public class tipodocDTO
    {
        public string codigo { get; set; }
        public string clasedoc { get; set; }
        public string nombre { get; set; }
    }
}
