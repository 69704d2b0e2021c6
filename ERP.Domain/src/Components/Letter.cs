using System;
using ERP.Database;

namespace ERP.Domain.Components
{
    /// <summary>
    /// A letter to an addressee of the address book (a customer, a supplier, a destination or a
    /// plant), written by a user on a date; kept in memory while it is written and sent.
    /// </summary>
    public class Letter : BaseEntity
    {
        public BaseEntity Addresse { get; set; }
        public int AddresseeId { get; set; }
        public DateTime Date { get; set; }
        public int? UserId { get; set; }
    }
}
