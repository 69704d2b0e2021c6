/*
 * Changes the Entity Framework Core model so that key values come from the application rather than
 * the database, and so that audit fields on many entities are not stored. The one method works
 * only on the ModelBuilder it is given, so it has to run while the model is being built, before
 * the context first uses it. Entities fall into three groups: key generation switched off and the
 * four audit fields ignored; audit fields ignored only; and key generation switched off only.
 */
using ERP.Constants;
using ERP.DAL.Core;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System.Data.Common;
namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {

        /// <summary>
        /// Each statement touches its own entity-property pair, so their order does not matter. To
        /// add an entity to one of the groups, copy that group's pattern: a ValueGeneratedNever
        /// line for its key, and the four Ignore lines if its audit fields should not be stored.
        /// </summary>
        public void AdapterModelForIndependentPOS(ModelBuilder modelBuilder)
        {
            // With ValueGeneratedNever, EF Core puts whatever key value the entity holds into the
            // INSERT instead of expecting the database to create one. An empresa added with id
            // still at 0 is inserted with 0, and a second such row would clash on the key when
            // SaveChanges runs. No audit field is ignored for empresa.
            modelBuilder.Entity<empresa>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<paramconfig>().Property(t => t.id).ValueGeneratedNever();
            // Ignoring creadopor, fcreo, modifipor and fupdate removes them from the mapped model.
            // Queries do not read them and saves do not write them, so a value set on these
            // properties stays only in memory and is not filled from the database when the entity
            // is loaded again.
            modelBuilder.Entity<paramconfig>().Ignore(t => t.creadopor);
            modelBuilder.Entity<paramconfig>().Ignore(t => t.fcreo);
            modelBuilder.Entity<paramconfig>().Ignore(t => t.modifipor);
            modelBuilder.Entity<paramconfig>().Ignore(t => t.fupdate);
            modelBuilder.Entity<areadatos>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<areadatos>().Ignore(t => t.creadopor);
            modelBuilder.Entity<areadatos>().Ignore(t => t.fcreo);
            modelBuilder.Entity<areadatos>().Ignore(t => t.modifipor);
            modelBuilder.Entity<areadatos>().Ignore(t => t.fupdate);
            modelBuilder.Entity<artkit>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artkit>().Ignore(t => t.creadopor);
            modelBuilder.Entity<artkit>().Ignore(t => t.fcreo);
            modelBuilder.Entity<artkit>().Ignore(t => t.modifipor);
            modelBuilder.Entity<artkit>().Ignore(t => t.fupdate);
            modelBuilder.Entity<artspromo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artspromo>().Ignore(t => t.creadopor);
            modelBuilder.Entity<artspromo>().Ignore(t => t.fcreo);
            modelBuilder.Entity<artspromo>().Ignore(t => t.modifipor);
            modelBuilder.Entity<artspromo>().Ignore(t => t.fupdate);
            modelBuilder.Entity<codbar>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<codbar>().Ignore(t => t.creadopor);
            modelBuilder.Entity<codbar>().Ignore(t => t.fcreo);
            modelBuilder.Entity<codbar>().Ignore(t => t.modifipor);
            modelBuilder.Entity<codbar>().Ignore(t => t.fupdate);
            modelBuilder.Entity<condicionpromo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<condicionpromo>().Ignore(t => t.creadopor);
            modelBuilder.Entity<condicionpromo>().Ignore(t => t.fcreo);
            modelBuilder.Entity<condicionpromo>().Ignore(t => t.modifipor);
            modelBuilder.Entity<condicionpromo>().Ignore(t => t.fupdate);
            // condipago and tipodocgrupo only have their audit fields ignored. Their keys keep
            // whatever value generation the rest of the model or EF Core convention gives them.
            modelBuilder.Entity<condipago>().Ignore(t => t.creadopor);
            modelBuilder.Entity<condipago>().Ignore(t => t.fcreo);
            modelBuilder.Entity<condipago>().Ignore(t => t.modifipor);
            modelBuilder.Entity<condipago>().Ignore(t => t.fupdate);
            // ctas is keyed on ctasid, so that is the property whose generation is switched off.
            // The application must therefore set a unique ctasid before saving a new row.
            modelBuilder.Entity<ctas>().Property(t => t.ctasid).ValueGeneratedNever();
            modelBuilder.Entity<ctas>().Ignore(t => t.creadopor);
            modelBuilder.Entity<ctas>().Ignore(t => t.fcreo);
            modelBuilder.Entity<ctas>().Ignore(t => t.modifipor);
            modelBuilder.Entity<ctas>().Ignore(t => t.fupdate);
            modelBuilder.Entity<fideprograma>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<fideprograma>().Ignore(t => t.creadopor);
            modelBuilder.Entity<fideprograma>().Ignore(t => t.fcreo);
            modelBuilder.Entity<fideprograma>().Ignore(t => t.modifipor);
            modelBuilder.Entity<fideprograma>().Ignore(t => t.fupdate);
            modelBuilder.Entity<grupopromo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<grupopromo>().Ignore(t => t.creadopor);
            modelBuilder.Entity<grupopromo>().Ignore(t => t.fcreo);
            modelBuilder.Entity<grupopromo>().Ignore(t => t.modifipor);
            modelBuilder.Entity<grupopromo>().Ignore(t => t.fupdate);
            modelBuilder.Entity<limitepromo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<limitepromo>().Ignore(t => t.creadopor);
            modelBuilder.Entity<limitepromo>().Ignore(t => t.fcreo);
            modelBuilder.Entity<limitepromo>().Ignore(t => t.modifipor);
            modelBuilder.Entity<limitepromo>().Ignore(t => t.fupdate);
            modelBuilder.Entity<permisoapp>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<permisoapp>().Ignore(t => t.creadopor);
            modelBuilder.Entity<permisoapp>().Ignore(t => t.fcreo);
            modelBuilder.Entity<permisoapp>().Ignore(t => t.modifipor);
            modelBuilder.Entity<permisoapp>().Ignore(t => t.fupdate);
            modelBuilder.Entity<promocion>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<promocion>().Ignore(t => t.creadopor);
            modelBuilder.Entity<promocion>().Ignore(t => t.fcreo);
            modelBuilder.Entity<promocion>().Ignore(t => t.modifipor);
            modelBuilder.Entity<promocion>().Ignore(t => t.fupdate);
            // Like condipago, tipodocgrupo gets the four Ignore calls but no ValueGeneratedNever,
            // so its key handling is left as it was.
            modelBuilder.Entity<tipodocgrupo>().Ignore(t => t.creadopor);
            modelBuilder.Entity<tipodocgrupo>().Ignore(t => t.fcreo);
            modelBuilder.Entity<tipodocgrupo>().Ignore(t => t.modifipor);
            modelBuilder.Entity<tipodocgrupo>().Ignore(t => t.fupdate);
            modelBuilder.Entity<usuario>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<usuario>().Ignore(t => t.creadopor);
            modelBuilder.Entity<usuario>().Ignore(t => t.fcreo);
            modelBuilder.Entity<usuario>().Ignore(t => t.modifipor);
            modelBuilder.Entity<usuario>().Ignore(t => t.fupdate);
            modelBuilder.Entity<permiso>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<permiso>().Ignore(t => t.creadopor);
            modelBuilder.Entity<permiso>().Ignore(t => t.fcreo);
            modelBuilder.Entity<permiso>().Ignore(t => t.modifipor);
            modelBuilder.Entity<permiso>().Ignore(t => t.fupdate);
            // From here to the end only key generation changes for these ten entities. None of
            // their properties is ignored, so whatever they map stays read and written, and each
            // new row needs its id set by the code that creates it.
            modelBuilder.Entity<articulobase>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artcostoarticulo>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<periodos>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<ctasingredev>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<grupoctasfideprograma>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupoctasvigencia>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<precio>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<presentacion>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<tercerobase>().Property((t) => t.id).ValueGeneratedNever();
            modelBuilder.Entity<tergrupo>().Property((t) => t.id).ValueGeneratedNever();
        }
    }
}
