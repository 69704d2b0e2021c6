/*
 * Describes one flat employee row for Excel data exchange. Each public field is a column, labelled
 * by its Description attribute. ExcelFileIntegrationNotNull marks the columns that must have a
 * value, and ExcelFileIntegrationComment holds guidance text for whoever fills the sheet. The
 * class holds data only, and no code here checks the letter or number codes that the guidance
 * lists.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System;
using System.ComponentModel;

namespace ERP.Core
{
    /// <summary>
    /// Field types decide how blank cells can be held: nullable dates and numbers can stay null,
    /// while the four bool fields default to false when nothing sets them.
    /// </summary>
    public class EmployeeExcelFlat
    {
        /// <summary>
        /// Required key column, kept as a string so identity document numbers with leading zeros or
        /// letters are held as typed.
        /// </summary>
        [Description("ID identidad")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Identificador único del empleado o documento de identidad")]
        public string id;

        /// <summary>
        /// A one-letter code from the guidance list, but stored as a plain string, so nothing here
        /// limits its length or values.
        /// </summary>
        [Description("estado civil")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Debe escribir un estado civil, sólo va una letra: S:Soltero, C:Casado, U:Union libre, P:Separado, V:Viudo")]
        public string civil;

        [Description("Sexo")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Debe escribir un sexo M:Masculino, F:Femenino")]
        public string sexo;

        /// <summary>
        /// Expects a city code rather than a city name, as its guidance says; ciudadnacimientoID
        /// follows the same rule.
        /// </summary>
        [Description("Código ciudad expedición cédula")]
        [ExcelFileIntegrationComment("Ingrese el código de ciudad de expedición, NO el nombre. Consulte con el administrador del sistema los codigos de ciudades")]
        public string expedicioncedulaID;

        [Description("Libreta militar")]
        public string libretamilitar;

        [Description("Distrito militar")]
        public string distritomilitar;

        [Description("Grado militar")]
        public string gradomilitar;

        [Description("Pasado judicial")]
        public string pasadojudicial;

        [Description("Fecha vencimiento pasado judicial")]
        public DateTime? fechaven_pasadojudicial;

        /// <summary>
        /// Nullable, so an empty cell can be held as null rather than as zero children.
        /// </summary>
        [Description("Número hijos")]
        public int? numerohijos;

        /// <summary>
        /// Whole centimetres in a short, whose range goes up to 32767; pesokg uses the same type
        /// for kilograms.
        /// </summary>
        [Description("Estatura en Centrimetros")]
        public short? estaturacm;

        [Description("Peso en Kilos")]
        public short? pesokg;

        [Description("Código ciudad de nacimiento")]
        [ExcelFileIntegrationComment("Ingrese el código de ciudad de nacimiento, NO el nombre. Consulte con el administrador del sistema los codigos de ciudades")]
        public string ciudadnacimientoID;

        [Description("tarjeta profesional")]
        public string tarjprofesional;

        [Description("Licencia de conducción")]
        public string licenciaconduccion;

        [Description("Aspiración salarial")]
        public decimal? asalarial;

        /// <summary>
        /// Non-nullable bool: with no value set it stays false, so a missing answer reads as no.
        /// </summary>
        [Description("Trabaja actualmente")]
        public bool trabajaactualmente;

        [Description("Usa anteojos")]
        public bool usaanteojos;

        [Description("Tiene vehículo")]
        public bool tienevehiculo;

        [Description("Trabajaría en otra ciudad")]
        public bool trabajariaotraciudad;

        /// <summary>
        /// Required. The codes are numbers but the field is a string, so a value such as 19 is kept
        /// as text.
        /// </summary>
        [Description("Tipo cotizante")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("1: Dependiente, 19:AprendicesEtapaProductiva, 12:AprendicesLectiva ")]
        public string tipocotizante;

        [Description("Subtipo cotizante")]
        [ExcelFileIntegrationComment("1:Dependiente pensionado por vejez activo, 3:Cotizante no obligado a cotización a pensiones por edad")]
        public string subtipocotizante;

        [Description("Talla camisa")]
        [ExcelFileIntegrationComment("S,M,L,XL,XXL")]
        public string tallacamisa;

        [Description("Talla pantalón")]
        [ExcelFileIntegrationComment("30,32,34,36,38,...n")]
        public string tallapantalon;

        [Description("Talla calzado")]
        [ExcelFileIntegrationComment("30,32,34,36,38,...n")]
        public string tallacalzado;

        [Description("Estrato")]
        [ExcelFileIntegrationComment("1,2,3,4,5,6..n")]
        public string estrato;

        /// <summary>
        /// Required two-letter study level code from the list in the guidance text, for example UN
        /// for university.
        /// </summary>
        [Description("Nivel estudio")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("NI:Ninguno, PR:Primaria, BA:Bachillerato, UN:Universitario,PG:Postgrado, TE:Tecnologo, TC:Tecnico")]
        public string nivelestudio;

        [Description("Comuna")]
        [ExcelFileIntegrationComment("1,2,3,4,5..n, RU: Rural")]
        public string comuna;

        [Description("Cuenta cesantias")]
        public string cuentacesantias;

        [Description("Fecha nacimiento")]
        public DateTime? fnacimiento;

        [Description("Licencia conducción moto")]
        public string liccondumoto;

        [Description("Fecha vence liciencia conducir moto")]
        public DateTime? fvencelicmoto;

        [Description("Fecha vence liciencia conducir carro")]
        public DateTime? fvenceliccarro;

        [Description("ID Categoría licencia carro")]
        public string categliccarroID;

        [Description("ID categoría liccencia moto")]
        public string categlicmotoID;

        [Description("Grupo sanguíneo")]
        [ExcelFileIntegrationComment("O,A,B,AB")]
        public string gruposangre;

        [Description("Factor RH")]
        [ExcelFileIntegrationComment("+,-")]
        public string factorrh;
    }
}
