/*
 * Kit sale row with code, detalle, tax data, a whole-number Saldo and Valor; ArtKitResults stays
 * null until assigned.
 */
using System.ComponentModel;

namespace ERP.Entities.Results.Article
{
    public class KitVentaResult
    {
        public string Codigo { get; set; }
        public string Detalle { get; set; }
        public string Tariva { get; set; }
        public string TarivaID { get; set; }
        public bool Inactivo { get; set; }
        public int Saldo { get; set; }
        public decimal Valor { get; set; }
        public bool ValorAlFacturar { get; set; }
        public BindingList<ArtKitResult> ArtKitResults { get; set; }
    }
}
