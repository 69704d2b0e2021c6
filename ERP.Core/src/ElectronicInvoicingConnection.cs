/*
 * Carries the connection details for one electronic-document provider and chooses which of several
 * stored connections applies to a given ElectronicModule.
 * GetElectronicInvoicingConnectionForInvoice deserializes a list of connections with
 * JsonSerialization and reads the company's SpecialCompanySettings through the given unit of work.
 * It returns the first provider whose entry exists and whose company flag is on, trying Ekomercio
 * only for EInvoice and BNetEDocuments after that. ElectronicInvoicingConnectionOld keeps the same
 * fields, adds a nested connection of its own type, and is marked obsolete.
 */
using ERP.Constants;
using ERP.DAL.Repositories;
using ERP.DAL.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Fennetix.Common.Serialization;

namespace ERP.Core
{
    /// <summary>
    /// Plain data holder; only TypePT is read by the lookup below, and the other properties travel
    /// unchanged to the caller.
    /// </summary>
    public class ElectronicInvoicingConnection
    {
        public TipoProveedorPT TypePT { get; set; }
        public string UrlWebService { get; set; }
        public string IdTypeThird { get; set; }
        public string NumberIdThird { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Port { get; set; }
        public string Token { get; set; }
        public string UploadUrl { get; set; }

        public int Ambiente { get; set; }
        public string DownloadUrl { get; set; }
        public string TestSetId {  get; set; }

        public int TenantId { get; set; }
        public string TenantCompanyName { get; set; }

        /// <summary>
        /// Obtiene los datos de conexión para el Proveedor Tecnolígio (Para electrónica o PT) según la configuraciónde cada módulo.
        /// </summary>
        /// <param name="UoW">Unidad de trabajo con la que se leen las configuraciones de la empresa</param>
        /// <param name="conexFactuElectroSerialized">Cadena de conexiones con los proveedores Tecnológicos</param>
        /// <param name="electronicModule">Módulo al que se le obtendrá la configuración de conección con el PT</param>
        /// <returns></returns>
        public static ElectronicInvoicingConnection GetElectronicInvoicingConnectionForInvoice(UnitOfWorkEF UoW, string conexFactuElectroSerialized, ElectronicModule electronicModule)
        {
            // A null or empty string returns null before any deserialization or settings read
            // takes place.
            if (string.IsNullOrEmpty(conexFactuElectroSerialized))
                return null;

            // Each element becomes one ElectronicInvoicingConnection, and TypePT tells the entries
            // apart.
            List<ElectronicInvoicingConnection> electronicInvoicingConnections = JsonSerialization.Deserialize<List<ElectronicInvoicingConnection>>(conexFactuElectroSerialized);
            // An empty list also returns null, so callers see the same result for "no string" and
            // "no entries".
            if (electronicInvoicingConnections.Count == 0)
                return null;

            // Settings are read through the caller's unit of work, so the provider flags come from
            // that unit's company.
            SpecialCompanySettings _SpecialSettings = new SpecialCompanySettings(UoW);

            //Lógica para determinar que configuración se debe tomar (Facturación electrónica o nómina electrónica)
            if (electronicModule == ElectronicModule.EInvoice)
            {
                // SingleOrDefault throws InvalidOperationException if two entries share TypePT
                // Ekomercio, so the list may hold at most one connection per provider type.
                ElectronicInvoicingConnection connElectronicaEkomercio = electronicInvoicingConnections.SingleOrDefault(t => t.TypePT == TipoProveedorPT.Ekomercio);
                if (connElectronicaEkomercio != null && _SpecialSettings.FacturacionElectronicaEkomercio.Value)
                    return connElectronicaEkomercio;
            }

            // Reached for every non-EInvoice module and for EInvoice when Ekomercio is missing or
            // its flag is off; for example, a list holding both providers with the Ekomercio flag
            // off returns the BNetEDocuments entry if its own flag is on.
            ElectronicInvoicingConnection connElectronicaFennetixEdocuments = electronicInvoicingConnections.SingleOrDefault(t => t.TypePT == TipoProveedorPT.BNetEDocuments);
            if (connElectronicaFennetixEdocuments != null && _SpecialSettings.FacturacionElectronicaFennetixEdocuments.Value)
                return connElectronicaFennetixEdocuments;

            // null also covers the case where an entry exists but its company flag is off.
            return null;
        }
    }

    /// <summary>
    /// Obsolete without the error flag makes each use compile with this warning message rather than
    /// fail.
    /// </summary>
    [Obsolete("Configuración obsoleta. No la utilice para nuevos desarrollos. Se ha reemplazado por la clase ElectronicInvoicingConnection")]
    public class ElectronicInvoicingConnectionOld
    {
        public TipoProveedorPT TypePT { get; set; }
        public string UrlWebService { get; set; }
        public string IdTypeThird { get; set; }
        public string NumberIdThird { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Port { get; set; }
        public string Token { get; set; }
        public string UploadUrl { get; set; }

        public int Ambiente { get; set; }
        public string DownloadUrl { get; set; }
        public string TestSetId { get; set; }

        public int TenantId { get; set; }
        public string TenantCompanyName { get; set; }
        public ElectronicInvoicingConnectionOld PayrollElectronicConnection { get; set; }
    }
}
