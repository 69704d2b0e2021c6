/*
 * Pairs a non-nullable fecha with an integer id; when unset, they read DateTime.MinValue and 0.
 */
using System;

namespace ERP.Entities.Results.Document
{
    public class DocAno
    {
        public DateTime fecha { get; set; }
        public int id { get; set; }
    }
}
