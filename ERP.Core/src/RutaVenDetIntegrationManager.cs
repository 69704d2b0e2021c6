/*
 * Defines two row models for spreadsheet files about sales routes. Each public property maps to a
 * column titled by its Description attribute, and the column carries the text of its
 * ExcelFileIntegrationComment. ExcelFileIntegrationNotNull marks required columns.
 * RutaVenClientesFlatFile describes a route header with customer contact data. RutaVenDetFlatFile
 * adds visit order and a schedule: type, frequency, date range, weekday flags, week of month,
 * weekday number and a repeat interval. The attribute comments limit weekday flags to Semanal and
 * Semana/DiaSemana to Mensual, but nothing in these classes checks that. Column titles can differ
 * from property names, for example Lun is titled "Lunes" and Semana "Número de semana".
 */
#region Using

using Fennetix.Common.DataIO.Excel;
using Fennetix.Common.DataIO.Excel.Attributes;
using ERP.Core.Exceptions;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel;

#endregion


namespace ERP.Core
{
    /// <summary>
    /// PlantillaExcel ProgramacionVisita
    /// </summary>
    public class RutaVenClientesFlatFile
    {
        #region Variables

        //RutaVenID
        /// <summary>
        /// RutaVenID
        /// </summary>
        [Description("RutaVenID")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Identificador de la ruta. Cabecera")]
        public int RutaVenID { get; set; }

        //NombreRuta
        /// <summary>
        /// NombreRuta
        /// </summary>
        [Description("NombreRuta")]
        [ExcelFileIntegrationComment("Nombre de la ruta. Cabecera. (Opcional)")]
        public string NombreRuta { get; set; }

        //VendedorID
        /// <summary>
        /// Vendedor virtual. Login de la tabla programacionvisita.userID
        /// </summary>
        [Description("VendedorID")]
        [ExcelFileIntegrationComment("Identificación del vendedor virtual. Cabecera.")]
        public string VendedorID { get; set; }

        //ClienteID
        /// <summary>
        /// ClienteID
        /// </summary>
        [Description("ClienteID")]
        [ExcelFileIntegrationComment("Identificación del cliente")]
        public string ClienteID { get; set; }

        //NombreCliente
        /// <summary>
        /// NombreCliente
        /// </summary>
        [Description("NombreCliente")]
        [ExcelFileIntegrationComment("Nombre del cliente")]
        public string NombreCliente { get; set; }

        //Direccion
        /// <summary>
        /// Direccion
        /// </summary> 
        [Description("Direccion")]
        [ExcelFileIntegrationComment("Dirección")]
        public string Direccion { get; set; }

        //Direccion2
        /// <summary>
        /// Direccion2
        /// </summary>
        [Description("Direccion2")]
        [ExcelFileIntegrationComment("Direccion 2")]
        public string Direccion2 { get; set; }

        //Telefono
        /// <summary>
        /// Telefono
        /// </summary> 
        [Description("Telefono")]
        [ExcelFileIntegrationComment("Telefono")]
        public string Telefono { get; set; }

        //Telefono2
        /// <summary>
        /// Telefono2
        /// </summary>  
        [Description("Telefono2")]
        [ExcelFileIntegrationComment("Telefono 2")]
        public string Telefono2 { get; set; }

        //Movil
        /// <summary>
        /// Movil
        /// </summary>  
        [Description("Movil")]
        [ExcelFileIntegrationComment("Móvil")]
        public string Movil { get; set; }

        //Email
        /// <summary>
        /// Email
        /// </summary>
        [Description("Email")]
        [ExcelFileIntegrationComment("Email")]
        public string Email { get; set; }

        //GeoCoordenadas
        /// <summary>
        /// GeoCoordenadas
        /// </summary>
        [Description("GeoCoordenadas")]
        [ExcelFileIntegrationComment("GeoCoordenadas")]
        public string GeoCoordenadas { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The public parameterless constructor lets a row be created empty and filled property by
        /// property. Every string starts as null and RutaVenID starts at 0 until a value is
        /// assigned.
        /// </summary>
        public RutaVenClientesFlatFile()
        {
        }

        #endregion
    }

    /// <summary>
    /// PlantillaExcel ProgramacionVisita
    /// </summary>
    public class RutaVenDetFlatFile
    {
        #region Variables

        //RutaVenID
        /// <summary>
        /// RutaVenID
        /// </summary>
        [Description("RutaVenID")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Identificador de la ruta. Cabecera")]
        public int RutaVenID { get; set; }

        //NombreRuta
        /// <summary>
        /// NombreRuta
        /// </summary>
        [Description("NombreRuta")]
        [ExcelFileIntegrationComment("Nombre de la ruta. Cabecera. (Opcional)")]
        public string NombreRuta { get; set; }

        //VendedorID
        /// <summary>
        /// Vendedor virtual. Login de la tabla programacionvisita.userID
        /// </summary>
        [Description("VendedorID")]
        [ExcelFileIntegrationComment("Identificación del vendedor virtual. Cabecera.")]
        public string VendedorID { get; set; }

        //Orden
        /// <summary>
        /// Orden
        /// </summary>
        [Description("Orden")]
        [ExcelFileIntegrationComment("Órden de visita")]
        public int Orden { get; set; }

        //ClienteID
        /// <summary>
        /// ClienteID
        /// </summary>
        [Description("ClienteID")]
        [ExcelFileIntegrationComment("Identificación del cliente")]
        public string ClienteID { get; set; }

        //NombreCliente
        /// <summary>
        /// NombreCliente
        /// </summary>
        [Description("NombreCliente")]
        [ExcelFileIntegrationComment("Nombre del cliente, no se actualizará en la importación")]
        public string NombreCliente { get; set; }

        //TipoProgramacion
        /// <summary>
        /// TipoProgramacion
        /// </summary> 
        [Description("TipoProgramacion")]
        [ExcelFileIntegrationComment("Tipo de programación. P=Periodica, U=Una vez")]
        public string TipoProgramacion { get; set; }

        //Frecuencia
        /// <summary> 
        /// Frecuecia 
        /// </summary> 
        [Description("Frecuencia")]
        [ExcelFileIntegrationComment("Frecuencia de la visita. Opciones: Diario,Semanal,Mensual,UnaVez. Si el tipo de programación es U, este campo debe tener el valor: UnaVez")]
        public string Frecuencia { get; set; }

        //FechaInicio
        /// <summary>
        /// FechaInicio
        /// </summary>
        [Description("FechaInicio")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Fecha inicial de la programación de visita")]
        public DateTime FechaInicio { get; set; }

        //FechaFin
        /// <summary>
        /// FechaFin
        /// </summary>
        [Description("FechaFin")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Fecha final de la programación de visita")]
        public DateTime FechaFin { get; set; }

        //Lunes
        /// <summary>
        /// Lunes
        /// </summary>
        [Description("Lunes")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Dia lunes. Sólo asigne verdadero este campo cuando la frecuencia sea Semanal")]
        public bool Lun { get; set; }

        //Martes
        /// <summary>
        /// Martes
        /// </summary>
        [Description("Martes")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Dia martes. Sólo asigne verdadero este campo cuando la frecuencia sea Semanal")]
        public bool Mar { get; set; }

        //Miercoles
        /// <summary>
        /// Miercoles
        /// </summary>
        [Description("Miercoles")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Dia miercoles. Sólo asigne verdadero este campo cuando la frecuencia sea Semanal")]
        public bool Mie { get; set; }

        //Jueves
        /// <summary>
        /// Jueves
        /// </summary>
        [Description("Jueves")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Dia jueves. Sólo asigne verdadero este campo cuando la frecuencia sea Semanal")]
        public bool Jue { get; set; }

        //Viernes
        /// <summary>
        /// Viernes
        /// </summary>
        [Description("Viernes")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Dia viernes. Sólo asigne verdadero este campo cuando la frecuencia sea Semanal")]
        public bool Vie { get; set; }

        //Sábado
        /// <summary>
        /// Sabado
        /// </summary>
        [Description("Sabado")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Dia sabado. Sólo asigne verdadero este campo cuando la frecuencia sea Semanal")]
        public bool Sab { get; set; }


        //Domingo
        /// <summary>
        /// Domingo
        /// </summary> 
        [Description("Domingo")]
        [ExcelFileIntegrationNotNull()]
        [ExcelFileIntegrationComment("Dia domingo. Sólo asigne verdadero este campo cuando la frecuencia sea Semanal")]
        public bool Dom { get; set; }

        //Semana
        /// <summary>
        /// Semana (Semana del mes. Ej.: primera semana, segunda semana, tercera semana, cuarta semana o quinta semana. Siendo la quinta semana la última semana del mes sin importar el día.
        /// </summary>
        [Description("Número de semana")]
        [ExcelFileIntegrationComment("Número de semana. Por defecto 0. Solo asigne este campo si la frecuencia es Mensual. Opciones: 1 = primera, 2 = segunda, 3 = tercera, 4 = a cuarta, 5 = quinta o última")]
        public int Semana { get; set; }

        //DiaSemana
        /// <summary>
        /// dia del semana
        /// </summary>
        [Description("Dia de la semana")]
        [ExcelFileIntegrationComment("Número del dia de la semana. Por defecto 0. Solo asigne este campo cuando la frecuencia sea de tipo Mensual. Opciones: 1 = Primer dia de la semana, 2 = Segundo dia de la semana, 3 = Tercer dia de la semana, 4 = Cuarto dia de la semana, 5 = Quinto dia de la semana, 6 = Sexto dia de la semana, 7 = Séptimo dia de la semana")]
        public int DiaSemana { get; set; }

        //Cada
        /// <summary>
        /// Cada
        /// </summary> 
        [Description("Cada")]
        [ExcelFileIntegrationComment("Cada cuanto ocurre la visita. Por defecto 1. Ejemplo: Si la visita es frecuencia Semanal, entonces cada 1 semana se visita, si la frecuencia Diaria, entonces cada 1 dia")]
        public int Cada { get; set; } = 1;
        #endregion

        #region Constructor

        /// <summary>
        /// Only Cada has an initializer. A new row therefore starts with Cada 1, while Orden,
        /// Semana and DiaSemana start at 0, all weekday flags at false and both dates at
        /// DateTime.MinValue. Following the column comments, a route visited every Monday and
        /// Thursday would set TipoProgramacion P, Frecuencia Semanal, Lun and Jue true and Cada 1.
        /// Setting Cada to 2 would mean every second week.
        /// </summary>
        public RutaVenDetFlatFile()
        {
        }

        #endregion
    }

}
