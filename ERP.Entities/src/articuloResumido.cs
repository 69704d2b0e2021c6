/*
 * Carries a reduced article record in the global namespace: required string fields plus a
 * read-only long articulobaseID.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Text.Json;

public class articuloResumido
{

    [Required]
    public string id { get; set; }

    [Required]
    public string detalle { get; set; }

    [Required]
    [DefaultValue("UND")]
    public string nombrepres { get; set; } // ahora es la Unidad de Medida

    [Required]
    public string grupoctasID { get; set; }

    [Required]
    public string tarivaID { get; set; }

    [ReadOnly(true)]
    public long articulobaseID { get; set; }

}
