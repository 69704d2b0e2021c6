/*
 * Maps the artcatalogo entity onto the dbo.artcatalogo table for Entity Framework Core. Configure
 * sets the key, each column's SQL type, length and nullability, and an optional link to
 * arttipocatalogo through tipocatalogoID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class artcatalogoMap : IEntityTypeConfiguration<artcatalogo>
    {
        public void Configure(EntityTypeBuilder<artcatalogo> builder)
        {
            builder.ToTable("artcatalogo", "dbo");
      		// The primary key on id is clustered, so rows are stored in id order, and new identity
      		// values append at the end.
      		builder.HasKey(x => x.id).IsClustered().HasName("PK_artcatalogo");

			// The database assigns id on insert (seed 1, step 1) and EF Core reads it back, so
			// leave id at its default when adding a row.
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(150)").IsRequired().HasMaxLength(150);
			builder.Property(x => x.nombrecorto).HasColumnName("nombrecorto").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
			builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(255)").IsRequired(false).HasMaxLength(255);
			// The date column type keeps only the day part of the value, so any time of day on
			// fechaini or fechafin is not stored.
			builder.Property(x => x.fechaini).HasColumnName("fechaini").HasColumnType("date").IsRequired();
			builder.Property(x => x.fechafin).HasColumnName("fechafin").HasColumnType("date").IsRequired();
			builder.Property(x => x.edicion).HasColumnName("edicion").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
			builder.Property(x => x.logo).HasColumnName("logo").HasColumnType("nvarchar(255)").IsRequired(false).HasMaxLength(255);
			// The smallint is nullable, so a catalogue may have no tipocatalogo, and the
			// relationship defined below is optional.
			builder.Property(x => x.tipocatalogoID).HasColumnName("tipocatalogoID").HasColumnType("smallint").IsRequired(false);
			// A nullable bit, so activo can be true, false or unset.
			builder.Property(x => x.activo).HasColumnName("activo").HasColumnType("bit").IsRequired(false);
			builder.Property(x => x.observacion).HasColumnName("observacion").HasColumnType("nvarchar(255)").IsRequired(false).HasMaxLength(255);
			builder.Property(x => x.codigoexterno).HasColumnName("codigoexterno").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

			// Foreign keys

			builder.HasOne(a => a.arttipocatalogo).WithMany(b => b.artcatalogos).HasForeignKey(c => c.tipocatalogoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artcatalogo_tipocatalogo");
 

        }
    }
}
