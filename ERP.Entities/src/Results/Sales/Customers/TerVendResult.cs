/*
 * Links a customer to a seller through a row with a default flag, last-update time and external
 * third-party text, plus the related tervend object. It derives from BindableUI, but its
 * auto-properties raise no change events of their own.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.Sales.Customers
{
    public class TerVendResult : BindableUI
    {
        public int id { get; set; }
        public string clienteID { get; set; }
        public string vendedorID { get; set; }
        public string nomvendedor { get; set; }
        public bool predet { get; set; }
        public DateTime? fupdate { get; set; }
        public string terceroext { get; set; }
        public tervend tervend { get; set; }
    }
}
