/*
 * Carries the same fields as logdoc except the data byte array, as plain properties without SQLite
 * attributes.
 */
using System;

namespace ERP.Entities.Mobile.LogDatabase.DTO
{
    public class logdocDTO
    {
        public int id { get; set; }

        public DateTime fecha { get; set; }

        public string tipo { get; set; }

        public string numero { get; set; }

        public string approvalProblems { get; set; }
    }
}
