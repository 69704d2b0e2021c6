/*
 * Declares the row layout for exchanging tercero records through an Excel sheet, using attributes
 * from the Fennetix Excel integration library. Seven nested classes describe coded lookups, each
 * declaring a range name on its Nombre column, and an eighth declares the shared yes/no list. Most
 * coded values on the outer class come in pairs: a property marked ExcelFileIntegrationIgnore
 * holds the code or bool. Beside it, a visible *Nombre column names a range in its ValidationList
 * and names that ignored property in its FKValue. Range names and property names are linked only
 * by string literals, so they must match exactly across classes.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class TerceroExcelTemplate
    {
        /// <summary>
        /// Lookup for ClaseIDRangeName; its Codigo is a string, matching the string ClaseID
        /// property that ClaseIDNombre names through FKValue.
        /// </summary>
        public class ClaseIDTerceroExcelTemplate
        {
            [System.ComponentModel.Description("Clase")]
            [ExcelFileIntegrationRangeName("ClaseIDRangeName", 1)]
            public string Nombre { get; set; }

            [System.ComponentModel.Description("Codigo")]
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Lookup for BarrioRangeName; the outer BarrioNombre column that uses it carries no
        /// ExcelFileIntegrationNotNull attribute, unlike most keyed columns.
        /// </summary>
        public class BarrioTerceroExcelTemplate
        {
            [System.ComponentModel.Description("Barrio")]
            [ExcelFileIntegrationRangeName("BarrioRangeName", 1)]
            public string Nombre { get; set; }

            [System.ComponentModel.Description("Codigo")]
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Lookup for CiudadRangeName; like the barrio pair, the CiudadNombre column using it is
        /// not marked NotNull.
        /// </summary>
        public class CiudadTerceroExcelTemplate
        {
            [System.ComponentModel.Description("Ciudad")]
            [ExcelFileIntegrationRangeName("CiudadRangeName", 1)]
            public string Nombre { get; set; }

            [System.ComponentModel.Description("Codigo")]
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Lookup for RegimenRangeName; the paired RegimenNombre column is marked NotNull, and its
        /// code targets the string Regimen property.
        /// </summary>
        public class RegimenTerceroExcelTemplate
        {
            [System.ComponentModel.Description("Regimen")]
            [ExcelFileIntegrationRangeName("RegimenRangeName", 1)]
            public string Nombre { get; set; }

            [System.ComponentModel.Description("Codigo")]
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Lookup for TaricaRangeName, used by the optional TaricaNombre column, whose code goes to
        /// TaricaID.
        /// </summary>
        public class TaricaTerceroExcelTemplate
        {
            [System.ComponentModel.Description("Tarica")]
            [ExcelFileIntegrationRangeName("TaricaRangeName", 1)]
            public string Nombre { get; set; }

            [System.ComponentModel.Description("Codigo")]
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Lookup for ActiEconRangeName; ActiEconNombre's ValidationList must repeat the RangeName
        /// string, not the Description text.
        /// </summary>
        public class ActiEconTerceroExcelTemplate
        {
            [System.ComponentModel.Description("AtiEcon")]
            [ExcelFileIntegrationRangeName("ActiEconRangeName", 1)]
            public string Nombre { get; set; }

            [System.ComponentModel.Description("Codigo")]
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Lookup for TipoCtaBancoRangeName. The column that uses it is spelled tipoCtaBancoNombre,
        /// but its FKValue names TipoCtaBanco with a capital T.
        /// </summary>
        public class TipoCtaBancoTerceroExcelTemplate
        {
            [System.ComponentModel.Description("Tipo")]
            [ExcelFileIntegrationRangeName("TipoCtaBancoRangeName", 1)]
            public string Nombre { get; set; }

            [System.ComponentModel.Description("Codigo")]
            public string Codigo { get; set; }
        }
        /// <summary>
        /// Shared yes/no lookup. Every outer column with ValidationList("BooleanRangeName") draws
        /// on it, and each such column's FKValue names a bool property, matching the bool type of
        /// Codigo here; for example, InactivoNombre names Inactivo.
        /// </summary>
        public class ValueBooleanExcelTemplate
        {
            [System.ComponentModel.Description("Valor")]
            [ExcelFileIntegrationRangeName("BooleanRangeName", 1)]
            public string Nombre { get; set; }

            [System.ComponentModel.Description("Codigo")]
            public bool Codigo { get; set; }
        }


        /// <summary>
        /// Required identifier, entered as free text with no lookup list or paired key.
        /// </summary>
        [System.ComponentModel.Description("NIT/Cedula")]
        [ExcelFileIntegrationNotNull]
        public string Id { get; set; }
        /// <summary>
        /// Optional free-text column, with neither a list nor a NotNull attribute.
        /// </summary>
        [System.ComponentModel.Description("ID padre")]
        public string IdPadre { get; set; }
        /// <summary>
        /// Code that ClaseIDNombre points at through FKValue("ClaseID"). This
        /// ignored-key-plus-visible-name pair is the pattern repeated for every list column below.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string ClaseID { get; set; }
        [System.ComponentModel.Description("Tipo ID")]
        [ExcelFileIntegrationComment("Elija la clase del ID")]
        [ExcelFileIntegrationValidationList("ClaseIDRangeName")]
        [ExcelFileIntegrationFKValue("ClaseID")]
        [ExcelFileIntegrationNotNull]
        public string ClaseIDNombre { get; set; }

        /// <summary>
        /// First of the bool pairs tied to BooleanRangeName. The bool itself is marked Ignore,
        /// while InactivoNombre holds the visible text and names "Inactivo" as its FKValue target.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public bool Inactivo { get; set; }
        [System.ComponentModel.Description("Inactivo")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("Inactivo")]
        [ExcelFileIntegrationNotNull]
        public string InactivoNombre { get; set; }
        /// <summary>
        /// Kept as a string, with no list and no NotNull attribute, so no numeric type is imposed
        /// on the check digit here.
        /// </summary>
        [System.ComponentModel.Description("Digito de Verif.")]
        public string DigVer { get; set; }
        /// <summary>
        /// Same bool pairing as Inactivo, but its visible column is PerJuridicNombre.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public bool PerJuridic { get; set; }
        [System.ComponentModel.Description("Es per. juridica")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("PerJuridic")]
        [ExcelFileIntegrationNotNull]
        public string PerJuridicNombre { get; set; }
        /// <summary>
        /// NombreC and Nombre are the two required name columns; Nombre2 and both Apellido columns
        /// carry no NotNull attribute.
        /// </summary>
        [System.ComponentModel.Description("Nombre comercial")]
        [ExcelFileIntegrationNotNull]
        public string NombreC { get; set; }

        [System.ComponentModel.Description("Nombre")]
        [ExcelFileIntegrationNotNull]
        public string Nombre { get; set; }

        [System.ComponentModel.Description("Nombre2")]
        public string Nombre2 { get; set; }

        [System.ComponentModel.Description("Apellido1")]
        public string Apellido1 { get; set; }

        [System.ComponentModel.Description("Apellido2")]
        public string Apellido2 { get; set; }

        [System.ComponentModel.Description("Direccion")]
        public string Direccion { get; set; }
        /// <summary>
        /// Optional keyed pair: neither BarrioID nor BarrioNombre is marked NotNull, and the same
        /// holds for CiudadID, TaricaID and ActiEconID below.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string BarrioID { get; set; }
        [System.ComponentModel.Description("BarioID")]
        [ExcelFileIntegrationComment("Elija el barrio")]
        [ExcelFileIntegrationValidationList("BarrioRangeName")]
        [ExcelFileIntegrationFKValue("BarrioID")]
        public string BarrioNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public string CiudadID { get; set; }
        [System.ComponentModel.Description("CiudadID")]
        [ExcelFileIntegrationComment("Elija la ciudad")]
        [ExcelFileIntegrationValidationList("CiudadRangeName")]
        [ExcelFileIntegrationFKValue("CiudadID")]
        public string CiudadNombre { get; set; }

        /// <summary>
        /// Telefono, Movil, Email and Codigo are plain strings, with no list, no pairing and no
        /// NotNull attribute.
        /// </summary>
        [System.ComponentModel.Description("Telefono")]
        public string Telefono { get; set; }

        [System.ComponentModel.Description("Tel. movil")]
        public string Movil { get; set; }
        [System.ComponentModel.Description("Email")]
        public string Email { get; set; }
        [System.ComponentModel.Description("Codigo")]
        public string Codigo { get; set; }
        /// <summary>
        /// From EsCliente through EsTranspor, each role flag repeats the bool pairing: an ignored
        /// bool plus a NotNull *Nombre column listing BooleanRangeName and naming the bool in
        /// FKValue.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public bool EsCliente { get; set; }
        [System.ComponentModel.Description("EsCliente")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsCliente")]
        [ExcelFileIntegrationNotNull]
        public string EsClienteNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsProveedor { get; set; }
        [System.ComponentModel.Description("Es proveedor")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsProveedor")]
        [ExcelFileIntegrationNotNull]
        public string EsProveedorNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsVendedor { get; set; }
        [System.ComponentModel.Description("Es vendedor")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsVendedor")]
        [ExcelFileIntegrationNotNull]
        public string EsVendedorNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsEmpleado { get; set; }
        [System.ComponentModel.Description("Es empleado")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsEmpleado")]
        [ExcelFileIntegrationNotNull]
        public string EsEmpleadoNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsBanco { get; set; }
        [System.ComponentModel.Description("Es banco")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsBanco")]
        [ExcelFileIntegrationNotNull]
        public string EsBancoNombre { get; set; }
        /// <summary>
        /// The property is named EsPCliente while its column is labelled "Es prospecto"; the
        /// FKValue must keep the property spelling.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public bool EsPCliente { get; set; }
        [System.ComponentModel.Description("Es prospecto")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsPCliente")]
        [ExcelFileIntegrationNotNull]
        public string EsPClienteNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsCobrador { get; set; }
        [System.ComponentModel.Description("Es cobrador")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsCobrador")]
        [ExcelFileIntegrationNotNull]
        public string EsCobradorNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsSalud { get; set; }
        [System.ComponentModel.Description("Es salud")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsSalud")]
        [ExcelFileIntegrationNotNull]
        public string EsSaludNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsPension { get; set; }
        [System.ComponentModel.Description("Es pension")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsPension")]
        [ExcelFileIntegrationNotNull]
        public string EsPensionNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsRiesgo { get; set; }
        [System.ComponentModel.Description("Es riesgo")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsRiesgo")]
        [ExcelFileIntegrationNotNull]
        public string EsRiesgoNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsCaja { get; set; }
        [System.ComponentModel.Description("Es Caja")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsCaja")]
        [ExcelFileIntegrationNotNull]
        public string EsCajaNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsCesantia { get; set; }
        [System.ComponentModel.Description("Es Cesantia")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsCesantia")]
        [ExcelFileIntegrationNotNull]
        public string EsCesantiaNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool EsTranspor { get; set; }
        [System.ComponentModel.Description("Es Transpor.")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsTranspor")]
        [ExcelFileIntegrationNotNull]
        public string EsTransporNombre { get; set; }
        /// <summary>
        /// Autorete, ReteTodo, GranContr and NoIva follow the same bool pairing, with every visible
        /// column marked NotNull.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public bool Autorete { get; set; }
        [System.ComponentModel.Description("Es autoretenedor")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("Autorete")]
        [ExcelFileIntegrationNotNull]
        public string AutoreteNombre { get; set; }
        /// <summary>
        /// ReteTodo's column is labelled as a permanent-supplier flag; the link depends only on the
        /// FKValue string "ReteTodo", not on the label.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public bool ReteTodo { get; set; }
        [System.ComponentModel.Description("Es Proveedor permanente")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("ReteTodo")]
        [ExcelFileIntegrationNotNull]
        public string ReteTodoNombre { get; set; }
        /// <summary>
        /// Required, string-coded pair. Unlike the bool flags, its code comes from
        /// RegimenTerceroExcelTemplate.Codigo through RegimenRangeName.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string Regimen { get; set; }
        [System.ComponentModel.Description("Regimen de ventas")]
        [ExcelFileIntegrationComment("Elija el regimen")]
        [ExcelFileIntegrationValidationList("RegimenRangeName")]
        [ExcelFileIntegrationFKValue("Regimen")]
        [ExcelFileIntegrationNotNull]
        public string RegimenNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool GranContr { get; set; }
        [System.ComponentModel.Description("Es Gran contribuyente")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("GranContr")]
        [ExcelFileIntegrationNotNull]
        public string GranContrNombre { get; set; }
        [ExcelFileIntegrationIgnore]
        public bool NoIva { get; set; }
        [System.ComponentModel.Description("No genera IVA")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("NoIva")]
        [ExcelFileIntegrationNotNull]
        public string NoIvaNombre { get; set; }
        /// <summary>
        /// Optional string-coded pair for the ICA rate, with no NotNull on either property.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string TaricaID { get; set; }
        [System.ComponentModel.Description("Tarifa de ICA")]
        [ExcelFileIntegrationComment("Elija la tarifa")]
        [ExcelFileIntegrationValidationList("TaricaRangeName")]
        [ExcelFileIntegrationFKValue("TaricaID")]
        public string TaricaNombre { get; set; }
        /// <summary>
        /// Optional pair, like TaricaID, resolved through ActiEconRangeName.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string ActiEconID { get; set; }
        [System.ComponentModel.Description("Actividad economica")]
        [ExcelFileIntegrationComment("Elija la actividad eco.")]
        [ExcelFileIntegrationValidationList("ActiEconRangeName")]
        [ExcelFileIntegrationFKValue("ActiEconID")]
        public string ActiEconNombre { get; set; }
        /// <summary>
        /// Nullable, so the property can hold no date, and it carries no NotNull attribute.
        /// </summary>
        [System.ComponentModel.Description("Fecha nacimiento")]
        [ExcelFileIntegrationComment("Opcional")]
        public DateTime? Nacio { get; set; }
        /// <summary>
        /// Another required bool pair, placed after the dates but built the same way as the role
        /// flags.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public bool EsRepVend { get; set; }
        [System.ComponentModel.Description("Es rep. Vendedor")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("EsRepVend")]
        [ExcelFileIntegrationNotNull]
        public string EsRepVendNombre { get; set; }
        /// <summary>
        /// Stored as a single string; this type does not split it into separate coordinate parts.
        /// </summary>
        [System.ComponentModel.Description("Geo coordenadas")]
        public string GeoCoordenadas { get; set; }
        /// <summary>
        /// Free text, with no lookup list, even though the account type below has one.
        /// </summary>
        [System.ComponentModel.Description("Banco ID")]
        public string BancoFID { get; set; }
        /// <summary>
        /// Required string-coded pair. The visible property keeps a lowercase first letter,
        /// tipoCtaBancoNombre, and its FKValue must keep naming "TipoCtaBanco" exactly.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string TipoCtaBanco { get; set; }
        [System.ComponentModel.Description("Tipo cta banco")]
        [ExcelFileIntegrationComment("Elija el tipo de cuenta bancaria")]
        [ExcelFileIntegrationValidationList("TipoCtaBancoRangeName")]
        [ExcelFileIntegrationFKValue("TipoCtaBanco")]
        [ExcelFileIntegrationNotNull]
        public string tipoCtaBancoNombre { get; set; }

        /// <summary>
        /// Held as a string, so this type does not treat the account number as a number.
        /// </summary>
        [System.ComponentModel.Description("Cta bancaria")]
        public string CtaBancaria { get; set; }
        [System.ComponentModel.Description("Observacion")]
        public string Observacion { get; set; }
        /// <summary>
        /// Last bool pair, also tied to BooleanRangeName and marked NotNull on the visible column.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public bool NoDatacred { get; set; }
        [System.ComponentModel.Description("No report. centrales riesgo")]
        [ExcelFileIntegrationComment("Elija el estado")]
        [ExcelFileIntegrationValidationList("BooleanRangeName")]
        [ExcelFileIntegrationFKValue("NoDatacred")]
        [ExcelFileIntegrationNotNull]
        public string NoDatacredNombre { get; set; }
        /// <summary>
        /// Nullable like Nacio. The YYYY/MM/DD wording is only text passed to
        /// ExcelFileIntegrationComment; this type does no date parsing itself.
        /// </summary>
        [System.ComponentModel.Description("Fecha de creacion")]
        [ExcelFileIntegrationComment("Opcional, si esta en blanco se tomará la fecha al subir el archivo, si se desea ingresar el formato debe ser YYYY/MM/DD")]
        public DateTime? FechaCreacion { get; set; }
        /// <summary>
        /// Nullable, and it carries neither ExcelFileIntegrationIgnore nor NotNull, unlike the
        /// ignored key properties.
        /// </summary>
        [System.ComponentModel.Description("Fecha de creacion en sistema")]
        [ExcelFileIntegrationComment("Solo informativo, no es necesario para la importacion")]
        public DateTime? FCreo { get; set; }
    }
}
