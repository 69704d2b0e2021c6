/*
 * Maps the atflibrodeprecia entity onto the dbo.atflibrodeprecia table for Entity Framework Core,
 * which runs Configure while building the model once this class is applied. Configure first sets
 * the table and clustered key, then column types and nullability, then the required links to
 * areadatos and empresa, and then a composite unique index.
 */
namespace ERP.DAL.Core.Mapping;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

public class atflibrodepreciaMap
       :
       IEntityTypeConfiguration<atflibrodeprecia>
{
    //Configuración de la Tabla y Campos de atflibrodeprecia
    public void Configure(EntityTypeBuilder<atflibrodeprecia> builder)
    {
	    // ****************************************************
	    // Table Name y Keys
	    // ****************************************************
	    builder.ToTable("atflibrodeprecia", "dbo"); 
	    // The key is a bigint identity column, so the database assigns id on insert and new
	    // entities leave it at its default.
	    builder.HasKey(x => x.id).HasName("PK_atflibrodeprecia").IsClustered();

	    // ****************************************************
	    // Properties 
	    // ****************************************************
	    builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().UseIdentityColumn();
	    builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
	    // codigo is unique only within one empresaID, through the composite index below: "A1" may
	    // exist for empresa 1 and for empresa 2, but a second "A1" for empresa 1 fails on save.
	    builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
	    builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
	    builder.Property(x => x.metododeprecia).HasColumnName("metododeprecia").HasColumnType("int").IsRequired();
	    builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();

		// ****************************************************
		// FK Constraints 
		// ****************************************************
		builder.HasOne(a => a.areadatos).WithMany(b => b.atflibrodeprecias).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atflibrodeprecia_areadatos");
		// ClientSetNull puts no cascade on these constraints in the database, so removing a
		// referenced areadatos or empresa needs its rows here handled first.
		builder.HasOne(a => a.empresa).WithMany(b => b.atflibrodeprecias).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atflibrodeprecia_empresa");

		// ****************************************************
		// Índices 
		// ****************************************************
		builder.HasIndex(x => new {x.codigo,x.empresaID}).HasName("IX_atflibrodeprecia_codigo").IsUnique();

    }
}
