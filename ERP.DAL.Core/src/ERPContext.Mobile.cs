/*
 * Registers a long list of entity, DTO and result types with the EF Core ModelBuilder as keyless
 * types mapped to no table, so they exist in the model only as shapes for rows read by SQL
 * queries, never as tables that EF Core creates, tracks or saves. Each registration runs the same
 * chain: Entity<T>() adds the type or finds it, HasNoKey() removes the need for a primary key, the
 * IgnoreAllNavProperties extension is applied, and ToTable((string)null) clears the table mapping.
 * The method only changes the model if it receives the builder while the context's model is being
 * built. By default EF Core builds that model once and caches it, so calling this method later has
 * no effect.
 */
using ERP.Entities.Mobile.DTO;
using ERP.Entities.Mobile.Results;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Works only through side effects on the builder passed in and returns nothing. Because
        /// every type here is keyless, objects read through them come back untracked: edits to them
        /// are never detected, and SaveChanges cannot insert, update or delete them. Queries need a
        /// SQL source such as FromSqlRaw, because with no table mapped EF Core has nothing to
        /// select from when the set is queried on its own.
        /// </summary>
        public void OnModelCreatingEntitiesMobile(ModelBuilder modelBuilder)
        {
            // The Entities prefix resolves through the enclosing ERP namespace to ERP.Entities,
            // and the DTO or Mobile.DTO segment keeps same-named classes apart.
            // Entities.DTO.documentoDTO here and Entities.Mobile.DTO.documentoDTO further down are
            // different CLR types, so EF Core records two entity types under their full names,
            // ERP.Entities.DTO.documentoDTO and ERP.Entities.Mobile.DTO.documentoDTO. With the
            // using directives in place, an unqualified name would be looked up in the imported
            // namespaces as well.
            modelBuilder.Entity<Entities.DTO.documentoDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // The cast on null selects the ToTable overload that takes a table name. A bare null
            // literal would be ambiguous between that overload and the ones taking a builder
            // action. A null name tells EF Core that the type maps to no table, so migrations
            // create no table for it.
            modelBuilder.Entity<Entities.DTO.itartDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.DTO.itfpagoDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.DTO.itcontabDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.DTO.terceroDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // vendedorDTO is registered again below from ERP.Entities.Mobile.DTO. Each is its own
            // entity type with its own property mapping, so a query must ask for the exact class
            // whose properties match the columns it returns.
            modelBuilder.Entity<Entities.DTO.vendedorDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // From here the types come from ERP.Entities.Mobile.DTO. When raw SQL fills a keyless
            // type, EF Core matches result columns to properties by column name, not by position.
            // The SQL must therefore return a column for every mapped property, or materialization
            // throws; extra columns are ignored.
            modelBuilder.Entity<Entities.Mobile.DTO.documentoDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.itartDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.itfpagoDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.vendedorDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.vendedorcarteraDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.vendedordetalleDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.vendedorventaDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.ventasgenericoDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // A keyless type keeps every row a query returns, even when two rows hold identical
            // values. With no key there is no identity resolution to merge them into one object.
            modelBuilder.Entity<Entities.Mobile.DTO.seguimientorutaDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.gspedidoservicioDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.articulocompraDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.articulosaldoDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.articulodetalleDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.articuloventaDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.buscararticuloDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.buscarclienteDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.cambiosappDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.carteraporvendedorDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.clientecarteraDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.clientedetalleDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.clienteventaDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.comprasgenericoDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Since no type here is mapped to a table, a class name never becomes a table name.
            // Renaming a class in this list changes no schema, but the line here must follow the
            // rename or the type drops out of the model.
            modelBuilder.Entity<Entities.Mobile.DTO.GroupDownloadDataSynchronizationDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.rutavenDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DTO.rutavenejecutadaDTO>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // These types come straight from ERP.Entities.Mobile rather than a DTO namespace, yet
            // they get exactly the same configuration. They cannot be saved through this context
            // and can only be filled by SQL that returns their columns.
            modelBuilder.Entity<Entities.Mobile.inventalmacen>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.inventdim>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.inventdimcombinacion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.inventsitio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.inventsum>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.cheque>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // documento here and Entities.Mobile.DTO.documentoDTO above are unrelated types to EF
            // Core. A query typed for one is never materialized as the other, even if their
            // columns coincide.
            modelBuilder.Entity<Entities.Mobile.documento>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.docuref>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.itart>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.itcontab>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.itfpago>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.__VERSION>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.empresa>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.estadisticas1>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.estadisticas2>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // A class that is never passed to Entity<T> cannot be used with Set<T>().FromSqlRaw,
            // because a DbSet query only works for types known to the model. Adding a new result
            // shape therefore means adding a line to this list.
            modelBuilder.Entity<Entities.Mobile.paramconfig>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.pda>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.devolcausal>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.logoempresa>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.saldosart>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.saldoscxc>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.tipodoc>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.categoriagasto>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.categoriaproyecto>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.licencia>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.licenciamovil>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.scriptcambiosdb>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Entity<T> returns the existing builder for a type already in the model. Any other
            // configuration of the same type adds to these settings or overrides them, and for
            // each setting the last call wins. A type needing a key or a real table therefore
            // conflicts with this list rather than living beside it.
            modelBuilder.Entity<Entities.Mobile.artcolor>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artconfiguracion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artdimvariantearticulo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artestilo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimalmacenamiento>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimalmacenamientoarticulo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimalmacenamientoconfig>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimarticulo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimarticuloarticulo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimarticuloconfig>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimseguimiento>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimseguimientoarticulo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artgrupodimseguimientoconfig>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Without a key, none of these types can be the principal end of a relationship in EF
            // Core. No other entity can reference one of them through a foreign key in the model.
            modelBuilder.Entity<Entities.Mobile.articulo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.articuloarttag>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.articulobase>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.articulorelacion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.articulotiporelacion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.artkit>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.arttag>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.arttamano>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.bodega>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.codbar>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Reads through these types are untracked, so fetching the same row twice yields two
            // separate objects. An edit to one is not seen in the other and is never written back.
            modelBuilder.Entity<Entities.Mobile.artspromo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.condicionpromo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.grupopromo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.promocion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Each line is independent of its neighbours apart from the shared builder. A single
            // failing registration, such as a type EF Core cannot build a model for, stops model
            // creation for the whole context, not just for that type.
            modelBuilder.Entity<Entities.Mobile.rutaven>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.rutavendet>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.rutavenprogramaciondia>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.seguimientoruta>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Types whose names start with gs are used as they stand. Like the rest, they need a
            // query that returns every mapped column, and their objects are discarded after use
            // rather than tracked.
            modelBuilder.Entity<Entities.Mobile.gsareadiagnostico>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsareasintoma>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gscondicion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsdiagnostico>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsetapareparacion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsgrupoobjetoservicio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsitpedidoservicio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsitreparapedidoservicio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsobjetoservicio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gspedidoservicio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsrelacionobjetoservicio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsresolucion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gssintoma>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gstareaservicio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // EF Core converts each column's database type to the property type while
            // materializing. A column that cannot convert, or a NULL read into a non-nullable
            // property, makes the query throw rather than yield a default value.
            modelBuilder.Entity<Entities.Mobile.tarbomb>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.tarete>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.tarica>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.tariva>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.imptoimpuesto>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.imptovalorimpuesto>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.grupoimpto>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.grupoimptodetalle>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.grupoctas>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Lookup-style types in this run get no key either. Joining them in LINQ after a
            // FromSqlRaw query works only on their properties, because EF Core has no key or
            // navigation to join them by.
            modelBuilder.Entity<Entities.Mobile.barrio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.ccosto>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.ciudad>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.cliente>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.concepto>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.condipago>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.dircontactbase>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.direccionpostal>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.dpto>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.fpago>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.grupo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.grupoter>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.linea>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.listprecio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.marca>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.precio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.presentacion>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.seguimientoimagen>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // tercero and tercerobase are registered separately. Each gets its own HasNoKey and
            // ToTable(null) call, so whatever other configuration exists for either type must
            // agree with being keyless and unmapped.
            modelBuilder.Entity<Entities.Mobile.tercero>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.tercerobase>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.tergrupo>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.versiontabla>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.zona>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // The result types below come from two namespaces, ERP.Entities.Mobile and
            // ERP.Entities.Mobile.Results. The full prefix on each line fixes which class is
            // meant, so moving a class between those namespaces means changing its line here too.
            modelBuilder.Entity<Entities.Mobile.AproPedCarte_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.DocumentoInfo_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Results-namespace classes are written in full even though that namespace is
            // imported. This keeps each line unambiguous if a class of the same name exists in
            // another imported namespace.
            modelBuilder.Entity<Entities.Mobile.Results.DocumentRevisedResult>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.FindArticulo_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.FindArticuloByCodbar_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // gsitpedidoservicio already went through the same chain above. Entity<T> returns that
            // existing builder, so this call reapplies identical settings and the model still
            // holds one entity type for it.
            modelBuilder.Entity<Entities.Mobile.gsitpedidoservicio>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.gsPedidoservicio_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Inventdim_Result and Inventsum_Result are distinct from inventdim and inventsum
            // above. C# type names are case-sensitive and these also differ by suffix, so EF Core
            // keeps four separate entity types.
            modelBuilder.Entity<Entities.Mobile.Results.Inventdim_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.Inventsum_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // Result shapes like this one are filled entirely from the SQL column list. Adding a
            // property to the class without adding a matching column to its query makes every read
            // of this type fail.
            modelBuilder.Entity<Entities.Mobile.Results.LicRecursoVersionAplicacionResult>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.MetaItemResult>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.objvenresultado_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.Rutaven_result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.RutaVenDetResult>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.RutaVenProgramacionDiaResult>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.RutaVenProgramaResult>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // SaldosArt_Result and saldosart above are separate types. Only the exact CLR type
            // given to the query decides which property mapping EF Core uses for the returned
            // rows.
            modelBuilder.Entity<Entities.Mobile.SaldosArt_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.SaldosCXCPTer_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.VariantsArticle_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // The summary and detail result types are registered independently. A caller reading
            // both runs one query per type, and EF Core does not link their rows, since neither
            // type has a key to link them.
            modelBuilder.Entity<Entities.Mobile.Results.VentappSeguimientoRuta_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            modelBuilder.Entity<Entities.Mobile.Results.VentappSeguimientoRutaDetalle_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
            // After this last registration the method returns. Nothing in it gives any type a key,
            // a table or a relationship.
            modelBuilder.Entity<Entities.Mobile.versionapp_Result>().HasNoKey().IgnoreAllNavProperties().ToTable((string)null);
        }
    }
}
