/*
 * Declares an accounting line with debito and credito amounts, account, cost centre and tercero
 * keys, tied to its own documento and to a related documentorela through the nullable docrelaID.
 */
namespace ERP.Constants.Entities
{
    public interface iitcontab
    {
        int id { get; set; }
        decimal @base { get; set; }
        int areadatosID { get; set; }
        bool auto { get; set; }
        decimal? base2 { get; set; }
        string ccostoID { get; set; }
        decimal credito { get; set; }
        string cuentaID { get; set; }
        string cuotadocr { get; set; }
        decimal debito { get; set; }
        string detalle { get; set; }
        int? docrelaID { get; set; }
        int documentID { get; set; }
        int empresaID { get; set; }
        string numdocr { get; set; }
        int orden { get; set; }
        string ref1 { get; set; }
        string ref2 { get; set; }
        string ref3 { get; set; }
        string tdr { get; set; }
        string terceroID { get; set; }
        decimal? valorex { get; set; }

        // Other relations
        itercero tercero { get; set; }
        idocumento documento { get; set; }
        idocumento documentorela { get; set; }
    }
}
