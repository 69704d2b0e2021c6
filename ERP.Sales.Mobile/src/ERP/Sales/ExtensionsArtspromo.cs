using System.Linq;

using System;
using System.Linq;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;

namespace ERP.Sales
{
    static class ExtensionsArtspromo
    {
        static bool EsNull(string str) => string.IsNullOrEmpty(str);

        /// <summary>
        /// Indica si esta promo se aplica a todos los articulos
        /// el campo debeReconstruirTodosArts indica que se debe reevaluar si todos los campos son vacios
        /// y por tanto la promo se aplica a todos los articulos
        /// </summary>
        public static bool TodosLosArts(this artspromo artspromo)
        {
            // The empty-field scan runs only while debeReconstruirTodosArts is set; the result is
            // cached in _TodosLosArts, so after changing any filter field the flag must be set
            // again or the old answer is returned.
            if(artspromo.debeReconstruirTodosArts)
            {
                artspromo.debeReconstruirTodosArts = false;
                artspromo._TodosLosArts = true;
                // Any non-empty filter among linea, grupo, marca, articulo, proveedor or bodega
                // means the promo is restricted; only when all six are empty does it apply to
                // every article.
                if (!EsNull(artspromo.lineaID)) artspromo._TodosLosArts = false;
                if (!EsNull(artspromo.grupoID)) artspromo._TodosLosArts = false;
                if (!EsNull(artspromo.marcaID)) artspromo._TodosLosArts = false;
                if (!EsNull(artspromo.articuloID)) artspromo._TodosLosArts = false;
                if (!EsNull(artspromo.proveedorID)) artspromo._TodosLosArts = false;
                if (!EsNull(artspromo.bodegaID)) artspromo._TodosLosArts = false;
            }
            return artspromo._TodosLosArts;
        }

        /// <summary>
        /// indica si la promo se aplica al articulo pasado como parametro
        /// </summary>
        public static bool Validar(this artspromo artprom, articulo art, itart it)
        {
            // Si NO es vacio se debe validar
            if (!EsNull(artprom.articuloID))
                if (art.codigo != artprom.articuloID) return false;

            // Unlike the other filters this one has no empty check, so the variant IDs must match
            // exactly, including both being null.
            if (artprom.articulobasevarianteID != it.articulobasevarianteID)
                return false;

            // A group filter also accepts articles whose group appears in the promo group's
            // JerarqIds, so artprom.grupo must be loaded whenever grupoID is set.
            if (!EsNull(artprom.grupoID))
                if (art.grupoID != artprom.grupoID)
                    if (!artprom.grupo.JerarqIds.Contains(art.grupoID))
                        return false;

            if (!EsNull(artprom.lineaID))
                if (art.lineaID != artprom.lineaID) return false;

            if (!EsNull(artprom.marcaID))
                if (art.marcaID != artprom.marcaID) return false;

            // The warehouse is taken from the item line, not from the article, so the same article
            // can pass or fail depending on the line's bodega.
            if (!EsNull(artprom.bodegaID))
                if (artprom.bodegaID != it.bodegaID) return false;

            return true;
        }
    }
}
