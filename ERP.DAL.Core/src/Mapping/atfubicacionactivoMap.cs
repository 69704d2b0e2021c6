/*
 * Maps the atfubicacionactivo entity onto dbo.atfubicacionactivo for Entity Framework Core, with a
 * bigint identity clustered key, required codigo and nombre columns, a required link to empresa,
 * and a unique index pairing codigo with empresaID.
 */
namespace ERP.DAL.Core.Mapping;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

public class atfubicacionactivoMap
       :
       IEntityTypeConfiguration<atfubicacionactivo>
{
    //Configuración de la Tabla y Campos de atfubicacionactivo
    public void Configure(EntityTypeBuilder<atfubicacionactivo> builder)
    {
	    // ****************************************************
	    // Table Name y Keys
	    // ****************************************************
	    builder.ToTable("atfubicacionactivo", "dbo"); 
	    // The clustered key on the identity id means new rows get their id from the database on
	    // insert.
	    builder.HasKey(x => x.id).HasName("PK_atfubicacionactivo").IsClustered();

	    // ****************************************************
	    // Properties 
	    // ****************************************************
	    builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().UseIdentityColumn();
	    builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
	    // codigo must stay unique per empresaID because of the composite index below; the same
	    // code under two empresas is accepted.
	    builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
	    // nombre is capped at 30 characters here, so longer values are cut off or refused by the
	    // column.
	    builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(30)").IsRequired().HasMaxLength(30);

		// ****************************************************
		// FK Constraints 
		// ****************************************************
		builder.HasOne(a => a.empresa).WithMany(b => b.atfubicacionactivos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfubicacionactivo_empresa");

		// ****************************************************
		// Índices 
		// ****************************************************
		builder.HasIndex(x => new {x.codigo,x.empresaID}).HasName("IX_atfubicacionactivo_codigo").IsUnique();

    }
}
