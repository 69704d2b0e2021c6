/*
 * Maps the atfperfilcontab entity onto dbo.atfperfilcontab for Entity Framework Core: the table
 * and clustered identity key, the column shapes, an optional link to atfgrupoactivo, a required
 * link to empresa, and a unique index on codigo per empresa.
 */
namespace ERP.DAL.Core.Mapping;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

public class atfperfilcontabMap
       :
       IEntityTypeConfiguration<atfperfilcontab>
{
    //Configuración de la Tabla y Campos de atfperfilcontab
    public void Configure(EntityTypeBuilder<atfperfilcontab> builder)
    {
	    // ****************************************************
	    // Table Name y Keys
	    // ****************************************************
	    builder.ToTable("atfperfilcontab", "dbo"); 
	    // The clustered primary key on the bigint identity id means the database, not the caller,
	    // supplies id on insert.
	    builder.HasKey(x => x.id).HasName("PK_atfperfilcontab").IsClustered();

	    // ****************************************************
	    // Properties 
	    // ****************************************************
	    builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().UseIdentityColumn();
	    builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
	    // The length of 10 must match the unique index below, which lets one codigo repeat across
	    // empresas but never within the same empresaID.
	    builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
	    builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
	    // grupoactivoID is nullable, so the atfgrupoactivo relationship is optional and a row can
	    // exist with no group assigned.
	    builder.Property(x => x.grupoactivoID).HasColumnName("grupoactivoID").HasColumnType("bigint").IsRequired(false);

		// ****************************************************
		// FK Constraints 
		// ****************************************************
		builder.HasOne(a => a.atfgrupoactivo).WithMany(b => b.atfperfilcontab).HasForeignKey(c => c.grupoactivoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfperfilcontab_grupoactivo");
		// ClientSetNull gives no cascade in the database; for the optional group link, EF nulls
		// grupoactivoID on tracked rows when their group is deleted in the same context.
		builder.HasOne(a => a.empresa).WithMany(b => b.atfperfilcontab).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfperfilcontab_empresa");

		// ****************************************************
		// Índices 
		// ****************************************************
		builder.HasIndex(x => new {x.codigo,x.empresaID}).HasName("IX_atfperfilcontab_codigo").IsUnique();

    }
}
