/*
 * Maps the licmoduloaplicacion entity to dbo.licmoduloaplicacion for EF Core, tying each row to
 * one empresa and keeping nombre unique.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
	public class licmoduloaplicacionMap : IEntityTypeConfiguration<licmoduloaplicacion>
	{
		public void Configure(EntityTypeBuilder<licmoduloaplicacion> builder)
		{
		 	builder.ToTable("licmoduloaplicacion", "dbo");

		 	builder.HasKey(x => x.id).HasName("PK_licmoduloaplicacion").IsClustered();
		 	builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").ValueGeneratedOnAdd().IsRequired().UseIdentityColumn(1, 1);
		 	builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
		 	// The unique index below covers nombre alone, not nombre together with empresaID. A
		 	// nombre already stored for empresaID 1 therefore cannot be stored again for empresaID
		 	// 2.
		 	builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired();

			// Indexes
			var indexxx1 = builder.HasIndex(x => x.nombre).HasName("IXU_licmoduloaplicacion_nombre").IsUnique();

			// Relationships
			builder.HasOne(a => a.empresa).WithMany(b => b.licmoduloaplicaciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_licmoduloaplicacion_empresa");
		}
	}
}
