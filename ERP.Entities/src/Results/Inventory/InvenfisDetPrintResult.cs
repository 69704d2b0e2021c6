/*
 * Flat print row for one invenfis detail: the article, presentation, codigo3art, bodega, nommarca
 * and nomgrupoart, the quantity fields cantdif, cantfalta, cantsobra, cantidad, cantidadpres,
 * cantidadtot and cantidadund, existencia, costounit, an impre flag, and the ids of the row and
 * its invenfis. It extends BindableBase, but every member is an auto-property, so none of them
 * calls OnPropertyChanged.
 */
using Fennetix.Common.Core;
using ERP.Entities.Results.Inventory;
using System.Security.Cryptography.X509Certificates;

namespace ERP.Entities.Results.Inventory
{
    public class InvenFisDetPrintResult : BindableBase
    {
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string presentacion { get; set; }
        /// <summary>
        /// Factor de la presentacion de conteo por codigo de barras
        /// </summary>
        public int? factorembalaje { get; set; }
        public string codigo3art { get; set; }
        public string nombodega { get; set; }
        public string nommarca { get; set; }
        public string nomgrupoart { get; set; }
        public string bodegaID { get; set; }
        public decimal cantdif { get; set; }
        public decimal cantfalta { get; set; }
        public decimal cantidad { get; set; }
        public decimal cantidadpres { get; set; }
        public decimal cantidadtot { get; set; }
        public decimal cantidadund { get; set; }
        public decimal cantsobra { get; set; }
        public decimal costounit { get; set; }
        public decimal existencia { get; set; }
        /// <summary>
        /// factorpres is a decimal here, while factorembalaje above is a nullable int, so the two
        /// factors need explicit conversion to be combined.
        /// </summary>
        public decimal factorpres { get; set; }
        public int id { get; set; }
        public bool impre { get; set; }
        public int invenfisID { get; set; }
    }
}
