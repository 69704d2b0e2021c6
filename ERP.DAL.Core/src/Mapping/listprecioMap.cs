/*
 * Maps the price list entity onto the dbo.listprecio table for Entity Framework Core. It sets
 * column types and lengths, a key the caller assigns, a row version for optimistic concurrency,
 * four foreign keys and two unique indexes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Metadata;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class listprecioMap : IEntityTypeConfiguration<listprecio>
    {
       public void Configure(EntityTypeBuilder<listprecio> builder)
       {
		    builder.ToTable("listprecio", "dbo");
		    builder.HasKey(x => x.codigo).IsClustered().HasName("PK_listprecio");
		
			// The key is never generated, so each new row must carry its code before saving, and
			// two lists with the same code collide on PK_listprecio.
			builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(6)").IsRequired().HasMaxLength(6).ValueGeneratedNever();
			builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(80)").IsRequired().HasMaxLength(80);
			builder.Property(x => x.inactivo).HasColumnName("inactivo").HasColumnType("bit").IsRequired();
			// The database writes a new 8-byte value on every update. EF Core adds the loaded
			// value to the WHERE clause of updates and deletes, so saving a row changed since it
			// was read affects zero rows and throws DbUpdateConcurrencyException.
			builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion();
			builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
			builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
			builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
			builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
			builder.Property(x => x.exclumovil).HasColumnName("exclumovil").HasColumnType("bit").IsRequired();
			// Unlike areadatosID and empresaID, this key is optional, so a list can be saved with
			// no listpresust.
			builder.Property(x => x.listpresustID).HasColumnName("listpresustID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
			builder.Property(x => x.esprebase).HasColumnName("esprebase").HasColumnType("bit").IsRequired();
			builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();
			builder.Property(x => x.interad).HasColumnName("interad").HasColumnType("bit").IsRequired();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.modeloprecioID).HasColumnName("modeloprecioID").HasColumnType("int").IsRequired(false);
			builder.Property(x => x.comun).HasColumnName("comun").HasColumnType("bit").IsRequired();

		    // With ClientSetNull the database constraint has no cascade action, so deleting a
		    // principal that rows still reference fails in the database; for the optional keys, EF
		    // Core instead nulls the foreign key on dependents it tracks.
		    builder.HasOne(a => a.areadatos).WithMany(b => b.listprecios).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_listprecio_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
		    builder.HasOne(a => a.empresa).WithMany(b => b.listprecios).HasForeignKey(c => c.empresaID).HasConstraintName("FK_listprecio_empresa").OnDelete(DeleteBehavior.ClientSetNull);
		    builder.HasOne(a => a.listpresust).WithMany(b => b.listprecios).HasForeignKey(c => c.listpresustID).HasConstraintName("FK_listprecio_listpresustituta").OnDelete(DeleteBehavior.ClientSetNull);
        builder.HasOne(a => a.modeloprecio).WithMany(b => b.listprecios).HasForeignKey(c => c.modeloprecioID).HasConstraintName("FK_listprecio_modeloprecio").OnDelete(DeleteBehavior.ClientSetNull);
		
				// Each company can hold at most one base list (esprebase true); non-base lists are
				// not limited.
				builder.HasIndex(x => new { x.empresaID,x.esprebase }).IsUnique().HasFilter("esprebase = 'true'").HasName("IX_listprecio_esprebase");
				// Names are unique across the whole table, not per company, so no two lists
				// anywhere may share a name.
				builder.HasIndex(x => x.nombre).IsUnique().HasName("IX_listprecio_nombre");


       }
    }
}
