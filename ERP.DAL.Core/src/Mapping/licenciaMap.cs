/*
 * Maps the licencia entity to dbo.licencia for EF Core, giving each property its column name, SQL
 * type, length and whether it may be null. A licencia row belongs to one empresa and one tercero
 * through its two foreign keys. The licenciamovil mapping points back at this table through
 * licenciaID, so licencia is the principal side for those rows, and its int identity id is the
 * value they store.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
	public class licenciaMap : IEntityTypeConfiguration<licencia>
	{
		public void Configure(EntityTypeBuilder<licencia> builder)
		{
		 	builder.ToTable("licencia", "dbo");

		 	builder.HasKey(x => x.id).HasName("PK_licencia").IsClustered();
		 	builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").ValueGeneratedOnAdd().IsRequired().UseIdentityColumn(1, 1);
		 	builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").HasMaxLength(20).IsRequired();
		 	// The uniqueidentifier column type means the serial property holds a Guid. It is
		 	// required, but unlike licenciamovil.serialactivacion, no unique index is declared on
		 	// it here.
		 	builder.Property(x => x.serial).HasColumnName("serial").HasColumnType("uniqueidentifier").IsRequired();
		 	builder.Property(x => x.npcs).HasColumnName("npcs").HasColumnType("int").IsRequired();
		 	builder.Property(x => x.nusuarios).HasColumnName("nusuarios").HasColumnType("int").IsRequired();
		 	builder.Property(x => x.nmoviles).HasColumnName("nmoviles").HasColumnType("int").IsRequired();
		 	// IsRequired(false) makes a column accept NULL, while IsRequired() gives NOT NULL.
		 	// Inserting a row that has null in a required column is therefore rejected by the
		 	// database when SaveChanges runs.
		 	builder.Property(x => x.swebmovildatos).HasColumnName("swebmovildatos").HasColumnType("nvarchar(1000)").HasMaxLength(1000).IsRequired(false);
		 	builder.Property(x => x.servidorbd).HasColumnName("servidorbd").HasColumnType("nvarchar(100)").HasMaxLength(100).IsRequired(false);
		 	builder.Property(x => x.bdmovil).HasColumnName("bdmovil").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired(false);
		 	builder.Property(x => x.usumovil).HasColumnName("usumovil").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired(false);
		 	builder.Property(x => x.pwdmovil).HasColumnName("pwdmovil").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired(false);
		 	// The date column type keeps only the calendar day, so any time of day set on
		 	// fechacreo is lost when the value is saved and read back.
		 	builder.Property(x => x.fechacreo).HasColumnName("fechacreo").HasColumnType("date").IsRequired();
		 	builder.Property(x => x.urlimagenes).HasColumnName("urlimagenes").HasColumnType("nvarchar(1000)").HasMaxLength(1000).IsRequired(false);
		 	builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(250)").HasMaxLength(250).IsRequired(false);
		 	builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
		 	builder.Property(x => x.versionbd).HasColumnName("versionbd").HasColumnType("int").IsRequired();
		 	builder.Property(x => x.grupo).HasColumnName("grupo").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired();
		 	builder.Property(x => x.ambiente).HasColumnName("ambiente").HasColumnType("nvarchar(20)").HasMaxLength(20).IsRequired();
		 	builder.Property(x => x.usuarioadmindb).HasColumnName("usuarioadmindb").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired(false);
		 	builder.Property(x => x.pwdadmindb).HasColumnName("pwdadmindb").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired(false);
		 	builder.Property(x => x.inactivo).HasColumnName("inactivo").HasColumnType("bit").IsRequired();
		 	builder.Property(x => x.perfilconexion).HasColumnName("perfilconexion").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired();
		 	builder.Property(x => x.uriservicioventas).HasColumnName("uriservicioventas").HasColumnType("nvarchar(1000)").HasMaxLength(1000).IsRequired(false);
		 	builder.Property(x => x.servidorlocalbd).HasColumnName("servidorlocalbd").HasColumnType("nvarchar(100)").HasMaxLength(100).IsRequired(false);

			// Relationships
			builder.HasOne(a => a.empresa).WithMany(b => b.licencias).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_licencia_empresa");
			// Both relationships use ClientSetNull, so their database constraints are created
			// without a cascade. Deleting an empresa or a tercero does not remove the licencia
			// rows that reference it.
			builder.HasOne(a => a.tercero).WithMany(b => b.licencias).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_licencia_tercero");
		}
	}
}
