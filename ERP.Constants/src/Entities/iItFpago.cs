/*
 * Declares a payment line of a document: the amount vrfpago, the payment form through fpagoID and
 * fpago, and bank, cheque and due-date details, each pairing a key with an object.
 */
using System;

namespace ERP.Constants.Entities
{
    public interface iitfpago
    {
        int id { get; set; }
        int documentID { get; set; }
        int areadatosID { get; set; }
        string bancotransacbancariaID { get; set; }
        string ccostoID { get; set; }
        /// <summary>
        /// A nullable Guid, so a line without a cheque leaves it null; its type differs from the
        /// string keys around it.
        /// </summary>
        Guid? chequeID { get; set; }
        string condipagoID { get; set; }
        int empresaID { get; set; }
        DateTime? fechatransacbancaria { get; set; }
        DateTime? fechaven { get; set; }
        string fpagoID { get; set; }
        string num { get; set; }
        int orden { get; set; }
        decimal pdtocond { get; set; }
        int plazo { get; set; }
        string terceroID { get; set; }
        bool transacbancariacliente { get; set; }
        string voucher { get; set; }
        decimal vrdtocond { get; set; }
        decimal vrfpago { get; set; }
        decimal? vrfpagoex { get; set; }

        // Other relations

        itercero bancotransacbancaria { get; set; }
        icheque cheque { get; set; }
        idocumento documento { get; set; }
        ifpago fpago { get; set; }
    }
}
