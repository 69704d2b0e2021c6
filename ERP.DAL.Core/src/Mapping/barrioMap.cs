/*
 * Maps the barrio entity onto dbo.barrio for Entity Framework Core. Unlike the identity-keyed
 * maps, the key is the caller-supplied string codigo, and a rowversion column makes updates
 * concurrency-checked. Configure then adds nullable creadopor, fcreo, modifipor and fupdate
 * columns, an optional link to ciudad and a required link to empresa.
 */
namespace ERP.DAL.Core.Mapping;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

public class barrioMap
       :
       IEntityTypeConfiguration<barrio>
{
    //Configuración de la Tabla y Campos de barrio
    public void Configure(EntityTypeBuilder<barrio> builder)
    {
	    // ****************************************************
	    // Table Name y Keys
	    // ****************************************************
	    builder.ToTable("barrio", "dbo"); 
	    // The clustered key is the string codigo, and ValueGeneratedNever below means every new
	    // barrio must arrive with its codigo set, up to 8 characters.
	    builder.HasKey(x => x.codigo).HasName("PK_barrio").IsClustered();

	    // ****************************************************
	    // Properties 
	    // ****************************************************
	    builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(8)").IsRequired().HasMaxLength(8).ValueGeneratedNever();
	    builder.Property(x => x.inactivo).HasColumnName("inactivo").HasColumnType("bit").IsRequired();
	    builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(80)").IsRequired().HasMaxLength(80);
	    // ciudadID is a nullable nvarchar(8), so the ciudad relationship is optional and a barrio
	    // may have no city.
	    builder.Property(x => x.ciudadID).HasColumnName("ciudadID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
		// As a rowversion, versionfila is set by the database and included by EF in the WHERE
		// clause of updates and deletes, so a row changed since it was read raises
		// DbUpdateConcurrencyException instead of being overwritten.
		builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().IsRowVersion().HasMaxLength(8);
		// These four nullable columns are only mapped here; nothing in this configuration fills
		// them.
		builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
		builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
		builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
		builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
	    builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

		// ****************************************************
		// FK Constraints 
		// ****************************************************
		builder.HasOne(a => a.ciudad).WithMany(b => b.barrios).HasForeignKey(c => c.ciudadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_barrio_ciudad");
		// With ClientSetNull there is no database cascade; for the optional ciudad link, EF nulls
		// ciudadID on tracked barrios when their city is deleted in the same context.
		builder.HasOne(a => a.empresa).WithMany(b => b.barrios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_barrio_empresa");

    }
}
