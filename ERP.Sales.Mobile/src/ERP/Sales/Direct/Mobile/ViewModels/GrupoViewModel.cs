/*
 * Wraps a grupo row for display and exposes its name, code and parent code by reading through to
 * the row. GrupoPadre is optional, and GruposHijo stays null until a caller sets it.
 */
using ERP.Entities.Mobile;
using System.Collections.Generic;

namespace ERP.Sales.Direct.Mobile.ViewModels
{
    public class GrupoViewModel
    {
        private grupo _Grupo;

        public GrupoViewModel(grupo g, GrupoViewModel gpadre = null)
        {
            this._Grupo = g;
            this.GrupoPadre = gpadre;
        }
        public grupo Grupo => _Grupo;
        public string Nombre => _Grupo.nombre;
        public string Codigo => _Grupo.codigo;
        public string PadreID => _Grupo.grupopadre;
        public GrupoViewModel GrupoPadre { get; set; }
        public List<GrupoViewModel> GruposHijo { get; set; }
    }
}
