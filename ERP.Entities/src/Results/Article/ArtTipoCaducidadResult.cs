/*
 * Plain row with id, codigo and nombre, plus a vidautil number that is null when not set.
 */
using Fennetix.Common.Core;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities.Results.Article
{
    public class ArtTipoCaducidadResult : BindableBase
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public decimal? vidautil { get;set;} 
    }
}
