/*
 * Bindable row pairing a kit with an article, its saldocant, an agregar flag and a cant; as
 * auto-properties, none of them calls OnPropertyChanged.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Inventory
{
    public class SaldosArtKitProdResult : BindableBase
    {
        public string kitID { get; set; }
        public string nomkit { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public decimal saldocant { get; set; }
        public bool agregar { get; set; }
        public decimal cant { get; set; }
    }
}
