/*
 * Carries only a required string id, declared in the global namespace.
 */
using System.ComponentModel.DataAnnotations;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Text.Json;

public class terceroResumido
{

    [Required]
    public string id { get; set; }

}
