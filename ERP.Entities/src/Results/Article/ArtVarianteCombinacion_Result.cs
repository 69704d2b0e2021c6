/*
 * Describes one attribute and value pair of a variant article, with the variant's codes, the
 * parent's name and a generic value. Only codigo_variante and codigointerno_variante raise
 * PropertyChanged, on every assignment, so only edits to those refresh a bound view. Crear and
 * Existente are nullable, which leaves a third state when unset.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.Article
{
    public class ArtVarianteCombinacion_Result : BindableBase
    {
        public int id { get; set; }
        public long articulobasevarianteID { get; set; }
        public int atributoID { get; set; }
        public int empresaID { get; set; }
        public int valorID { get; set; }
        public string nomatributo { get; set; }
        private string _codigo_variante;
        public string codigo_variante
        {
            get => _codigo_variante;
            set { _codigo_variante = value; OnPropertyChanged(nameof(codigo_variante)); }
        }
        private string _codigointerno_variante;
        public string codigointerno_variante
        {
            get => _codigointerno_variante;
            set { _codigointerno_variante = value; OnPropertyChanged(nameof(codigointerno_variante)); }
        }
        public string nomarticulobasevariantePadre { get; set; }
        public string valorgenerico { get; set; }
        public Boolean? Crear { get; set; }
        public Boolean? Existente { get; set; }
    }



}
