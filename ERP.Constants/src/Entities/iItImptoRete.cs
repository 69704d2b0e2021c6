/*
 * Declares a tax or retention line: a taxable base, a percentage and a tax amount, with tareteID
 * and tarete naming the rate.
 */
namespace ERP.Constants.Entities
{
    public interface iitimptorete
    {
        int id { get; set; }
        int documentoID { get; set; }
        int empresaID { get; set; }
        /// <summary>
        /// Both itartID and itcontabID are nullable; the interface lets a line hold either, both or
        /// neither.
        /// </summary>
        int? itartID { get; set; }
        int? itcontabID { get; set; }
        int orden { get; set; }
        decimal porcevalor { get; set; }
        string tareteID { get; set; }
        decimal vrbaseimponible { get; set; }
        decimal vrimpuesto { get; set; }

        //Other relations
        idocumento documento { get; set; }
        itarete tarete { get; set; }
    }
}
