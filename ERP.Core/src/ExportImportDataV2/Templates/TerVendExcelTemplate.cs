/*
 * Declares the row layout for a sheet that links a Cliente to a Vendedor, as properties marked
 * with Fennetix Excel integration attributes. The two nested classes describe lookup rows, and
 * each declares a range name on its Nombre column. The outer row's visible Nombre columns repeat
 * those range names in ExcelFileIntegrationValidationList. They also name an ignored id property
 * in ExcelFileIntegrationFKValue, and all of these links are plain string literals. Each displayed
 * name is built from a stored id and a stored name.
 */
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class TerVendExcelTemplate
    {
        /// <summary>
        /// Lookup row that declares ClienteRangeName, the same string that ClienteNombre passes to
        /// its validation list.
        /// </summary>
        public class ClienteTerVendExcelTemplate
        {
            private string _nombre;
            private string _id;

            [System.ComponentModel.Description("Cliente")]
            [ExcelFileIntegrationRangeName("ClienteRangeName", 1)]
            public string Nombre
            {
                // The getter joins id and name with " - ", but the setter stores only the name.
                // For example, with _id "C01" and Nombre set to "Ana", the getter returns "C01 -
                // Ana". A null _id concatenates as empty, giving " - Ana".
                get { return _id + " - " + _nombre; }
                set { _nombre = value; }
            }

            [System.ComponentModel.Description("ID")]
            public string Id
            {
                get { return _id; }
                set { _id = value; }
            }
        }

        /// <summary>
        /// Same shape as the cliente lookup, declaring VendedorRangeName for VendedorNombre's list.
        /// </summary>
        public class VendedorTerVendExcelTemplate
        {
            private string _nombre;
            private string _id;

            [System.ComponentModel.Description("Vendedor")]
            [ExcelFileIntegrationRangeName("VendedorRangeName", 1)]
            public string Nombre
            {
                get { return _id + " - " + _nombre; }
                set { _nombre = value; }
            }

            [System.ComponentModel.Description("ID")]
            public string Id
            {
                get { return _id; }
                set { _id = value; }
            }
        }

        /// <summary>
        /// Backing fields for the outer row; each display property below joins an id field with its
        /// name field.
        /// </summary>
        private string _clienteId;
        private string _clienteNombre;
        private string _vendedorId;
        private string _vendedorNombre;
        /// <summary>
        /// ClienteNombre's FKValue names this property by the literal "ClienteId", so renaming one
        /// side without the other leaves the string pointing at nothing.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string ClienteId
        {
            get { return _clienteId; }
            set { _clienteId = value; }
        }
        [System.ComponentModel.Description("ID - Cliente")]
        [ExcelFileIntegrationComment("Elija el cliente")]
        [ExcelFileIntegrationValidationList("ClienteRangeName")]
        [ExcelFileIntegrationFKValue("ClienteId")]
        [ExcelFileIntegrationNotNull]
        public string ClienteNombre
        {
            // The getter and setter behave as in the nested classes: the getter reads back "id -
            // name", while the setter stores only into _clienteNombre.
            get { return _clienteId + " - " + _clienteNombre; }
            set { _clienteNombre = value; }
        }
        [ExcelFileIntegrationIgnore]
        public string VendedorID
        {
            get { return _vendedorId; }
            set { _vendedorId = value; }
        }
        /// <summary>
        /// FKValue here names "VendedorID" with a capital D, which matches this property's spelling
        /// rather than the "ClienteId" form above.
        /// </summary>
        [System.ComponentModel.Description("ID - Vendedor")]
        [ExcelFileIntegrationComment("Elija el vendedor")]
        [ExcelFileIntegrationValidationList("VendedorRangeName")]
        [ExcelFileIntegrationFKValue("VendedorID")]
        [ExcelFileIntegrationNotNull]
        public string VendedorNombre
        {
            get { return _vendedorId + " - " + _vendedorNombre; }
            set { _vendedorNombre = value; }
        }
        /// <summary>
        /// Required flag stored as a plain bool, with no lookup list or id pairing.
        /// </summary>
        [System.ComponentModel.Description("Predeterminado")]
        [ExcelFileIntegrationNotNull]
        public bool Predet { get; set; }
    }
}
