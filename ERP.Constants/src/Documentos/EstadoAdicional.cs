/*
 * Bit flags for extra document states: AdjuntoRequerido is 2, AdjuntoEnviado is 4, both together
 * give 6, and Ninguno is 0.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants.Documentos
{
    [Flags]
    public enum EstadoAdicional
        {
        [Display(Description = "Ninguno")]
        Ninguno = 0,

        [Display(Description = "Adjuntos requeridos")]
        AdjuntoRequerido = 1<<1,

        [Display(Description = "Adjuntos enviados")]
        AdjuntoEnviado = 1 << 2
    }
}
