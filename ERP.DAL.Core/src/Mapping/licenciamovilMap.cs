/*
 * Maps the licenciamovil entity to dbo.licenciamovil for EF Core. Each row links to one licencia
 * through licenciaID and to one empresa through empresaID. A unique index on serialactivacion,
 * declared after the properties, keeps that value from repeating across rows.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
	public class licenciamovilMap : IEntityTypeConfiguration<licenciamovil>
	{
		public void Configure(EntityTypeBuilder<licenciamovil> builder)
		{
		 	builder.ToTable("licenciamovil", "dbo");

		 	builder.HasKey(x => x.id).HasName("PK_licenciamovil").IsClustered();
		 	builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").ValueGeneratedOnAdd().IsRequired().UseIdentityColumn(1, 1);
		 	builder.Property(x => x.licenciaID).HasColumnName("licenciaID").HasColumnType("int").IsRequired();
		 	// serialactivacion is nullable and holds at most 12 characters. Because of the unique
		 	// index below, adding a second row with a serialactivacion that is already stored
		 	// makes SaveChanges fail with a DbUpdateException.
		 	builder.Property(x => x.serialactivacion).HasColumnName("serialactivacion").HasColumnType("nvarchar(12)").HasMaxLength(12).IsRequired(false);
		 	builder.Property(x => x.pda).HasColumnName("pda").HasColumnType("nvarchar(4)").HasMaxLength(4).IsRequired();
		 	builder.Property(x => x.imei).HasColumnName("imei").HasColumnType("nvarchar(30)").HasMaxLength(30).IsRequired(false);
		 	builder.Property(x => x.correo).HasColumnName("correo").HasColumnType("nvarchar(100)").HasMaxLength(100).IsRequired();
		 	builder.Property(x => x.serialnoexpira).HasColumnName("serialnoexpira").HasColumnType("bit").IsRequired();
		 	builder.Property(x => x.usado).HasColumnName("usado").HasColumnType("int").IsRequired();
		 	builder.Property(x => x.perfil).HasColumnName("perfil").HasColumnType("nvarchar(2)").HasMaxLength(2).IsRequired();
		 	builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
		 	builder.Property(x => x.urlnotificacion).HasColumnName("urlnotificacion").HasColumnType("nvarchar(1000)").HasMaxLength(1000).IsRequired(false);

			// Indexes
			var indexxx1 = builder.HasIndex(x => x.serialactivacion).HasName("IX_serialactivacion").IsUnique();

			// Relationships
			builder.HasOne(a => a.empresa).WithMany(b => b.licenciamoviles).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_licenciamovil_empresa");
			// licenciaID must match the int identity id of an existing licencia row, as mapped in
			// licenciaMap. With ClientSetNull, deleting a licencia does not cascade to these rows
			// in the database.
			builder.HasOne(a => a.licencia).WithMany(b => b.licenciamoviles).HasForeignKey(c => c.licenciaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_licenciamovil_licencia");
		}
	}
}
