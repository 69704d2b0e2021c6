/*
 * Maps the novepuntos entity to the dbo.novepuntos table for Entity Framework Core. Each row holds
 * a points count for a clienteID and an empresaID, with an optional datetime and a note of up to
 * 120 characters. The key is an identity column, and the entity has relationships to empresa and
 * tercero.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class novepuntosMap : IEntityTypeConfiguration<novepuntos>
	{
		public void Configure(EntityTypeBuilder<novepuntos> builder)
		{
			builder.ToTable("novepuntos", "dbo");
			builder.HasKey(x => x.id).HasName("PK_novepuntos").IsClustered();

			builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			// clienteID is the foreign key to tercero below, so it must hold an existing tercero
			// key of at most 20 characters.
			builder.Property(x => x.clienteID).HasColumnName(@"clienteID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
			builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("datetime").IsRequired(false);
			builder.Property(x => x.puntos).HasColumnName(@"puntos").HasColumnType("int").IsRequired();
			builder.Property(x => x.observa).HasColumnName(@"observa").HasColumnType("nvarchar(120)").IsRequired(false).HasMaxLength(120);
			builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

			builder.HasOne(a => a.empresa).WithMany(b => b.novepuntos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_novepuntos_empresa").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.tercero).WithMany(b => b.novepuntos).HasForeignKey(c => c.clienteID).HasConstraintName("FK_novepuntos_tercero").OnDelete(DeleteBehavior.ClientSetNull);
		}
	}
}
