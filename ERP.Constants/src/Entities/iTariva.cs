/*
 * Declares a rate with a piva percentage, a baseminima and string code, letra and name fields.
 */
namespace ERP.Constants.Entities{
    public interface itariva{
        decimal baseminima { get; set; }
        string codigo { get; set; }
        string datosextra { get; set; }
        string letra { get; set; }
        string nombre { get; set; }
        decimal piva { get; set; }
    }
}
