/*
 * Shared contract for a document header, carrying ids, tax and retention keys, dates, log fields
 * and decimal amounts. It links out to tax rate records and a document type through
 * interface-typed navigation properties. Its line items, accounting entries, payment forms and tax
 * entries are held in four collections of other shared interfaces. Code that works against
 * idocumento can read or fill a whole document without depending on the concrete entity.
 */
using System;
using System.Collections.Generic;

namespace ERP.Constants.Entities
{
    /// <summary>
    /// Entidad para manejar los doc (documento).
    /// </summary>
    public interface idocumento
    {
        // Ids y dependendias.
        int id { get; set; }
        int empresaID { get; set; }
        /// <summary>
        /// Nullable, so a document may carry no related document id at all.
        /// </summary>
        int? docrela1ID { get; set; }

        // Datos primitivos.
        string AlertResponse { get; set; }
        bool anulado {get; set; }
        int areadatosID { get; set; }
        string bodega2ID { get; set; }
        string bodegaID { get; set; }
        string ccostoID { get; set; }
        string cobradorID { get; set; }
        bool EsNuevoDoc { get; set; }
        string estadolocal { get; set; }
        /// <summary>
        /// fecha is a non-nullable DateTime, so every document has a date, while fecha1, fecha2 and
        /// the other dates below may be null.
        /// </summary>
        DateTime fecha { get; set; }
        DateTime? fecha1 { get; set; }
        DateTime? fecha2 { get; set; }
        DateTime? fechaconfirma { get; set; }
        DateTime? fechaentrega { get; set; }
        DateTime? fecharecibe { get; set; }
        string geocoordenadas { get; set; }
        bool IsCediProblems { get; set; } // Indica si el documento se valida con los mensajes de error de cedi.
        string listprecioID { get; set; }
        DateTime? logfecreo { get; set; }
        DateTime? logfecreopkt { get; set; }
        DateTime? logfemodi { get; set; }
        string logpcname { get; set; }
        string logusucreo { get; set; }
        string logusumodi { get; set; }
        string msjreqaprobcomer { get; set; }
        string numero { get; set; }
        string numexterno { get; set; }
        int numimpre { get; set; }
        string observac { get; set; }
        string observac2 { get; set; } 
        decimal pretefte { get; set; }
        decimal preteica { get; set; }
        decimal preteiva { get; set; }
        bool revisado { get; set; }
        string tarete_ivaID { get; set; }
        string taretecreeID { get; set; }
        string tareteID { get; set; }
        string taricaID { get; set; }
        string terceroID1 { get; set; }
        string tipo { get; set; } // emitidos (emitido), recibidos (recibido) o tipo pedido (pedido).
        string vendedorID { get; set; }
        decimal vrbomberil { get; set; }
        decimal vrdto { get; set; }
        decimal vrdtoglobal { get; set; }
        decimal vrexcento { get; set; }
        decimal vrgravado { get; set; }
        decimal vripocon { get; set; }
        decimal vriva { get; set; }
        decimal vrretecree { get; set; }
        decimal vrretef { get; set; }
        decimal vrretei { get; set; }
        decimal vrreteic { get; set; }
        decimal vrsubtotal { get; set; }
        decimal vrtotal { get; set; }
        decimal vrtotalextranjero { get; set; }

        //Propiedades de navegación:
        itarete tarete { get; set; }
        /// <summary>
        /// tarete, taretecree and tareteiva all share the itarete type; their names line up with
        /// the string keys tareteID, taretecreeID and tarete_ivaID.
        /// </summary>
        itarete taretecree { get; set; }
        itarete tareteiva { get; set; }
        itarica tarica { get; set; }
        itipodoc tipodoc { get; set; }
        /// <summary>
        /// The four ICollection properties hold the document's child rows, so code using this
        /// interface can reach them from the header alone.
        /// </summary>
        ICollection<iitart> itarts { get; set; }
        ICollection<iitcontab> itcontabs { get; set; }
        ICollection<iitfpago> itfpagos { get; set; }
        ICollection<iitimptorete> itimptoretes { get; set; }



    }
}
