/*
 * Configures how Entity Framework Core maps the gsitreparapedidoservicio entity onto the
 * dbo.gsitreparapedidoservicio table in SQL Server. It sets a clustered identity key, the type and
 * nullability of each column, twelve many-to-one relationships, and a non-unique composite index
 * on (etapareparacionID, empresaID) in that column order. EF Core reads these rules once, while it
 * builds the model to which this configuration is applied.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gsitreparapedidoservicioMap : IEntityTypeConfiguration<gsitreparapedidoservicio>
    {
        public void Configure(EntityTypeBuilder<gsitreparapedidoservicio> builder)
        {

			// Table
			builder.ToTable("gsitreparapedidoservicio", "dbo");

			// IsClustered is a SQL Server option. The id column set up below is an IDENTITY(1,1)
			// filled in by the database, so new rows leave id at its default, and EF Core reads
			// the generated value back on SaveChanges.
			builder.HasKey(x => x.id)
			  .HasName("PK_gsitreparapedidoservicio")
			  .IsClustered();

			// Columns
			builder.Property(x => x.id)
			  .HasColumnName("id")
			  .HasColumnType("bigint")
			  .IsRequired()
			  .ValueGeneratedOnAdd()
			  .UseIdentityColumn(1, 1);

			// Every row carries a required company id. The index below puts etapareparacionID
			// first, so filtering by empresaID alone cannot seek on it.
			builder.Property(x => x.empresaID)
			  .HasColumnName("empresaID")
			  .HasColumnType("int")
			  .IsRequired();

			// Required. With ClientSetNull on this relationship, deleting a tracked
			// gspedidoservicio whose tracked rows here still point at it makes EF Core try to null
			// this non-nullable key, and SaveChanges fails instead of cascading.
			builder.Property(x => x.pedidoservicioID)
			  .HasColumnName("pedidoservicioID")
			  .HasColumnType("bigint")
			  .IsRequired();

			// Nullable bigint with no relationship configured, so the database checks no link for
			// it.
			builder.Property(x => x.idexterno)
			  .HasColumnName("idexterno")
			  .HasColumnType("bigint")
			  .IsRequired(false);

			builder.Property(x => x.orden)
			  .HasColumnName("orden")
			  .HasColumnType("int")
			  .IsRequired();

			builder.Property(x => x.relacionobjetoservicioID)
			  .HasColumnName("relacionobjetoservicioID")
			  .HasColumnType("bigint")
			  .IsRequired();

			builder.Property(x => x.objetoservicioID)
			  .HasColumnName("objetoservicioID")
			  .HasColumnType("bigint")
			  .IsRequired();

			builder.Property(x => x.etapareparacionID)
			  .HasColumnName("etapareparacionID")
			  .HasColumnType("bigint")
			  .IsRequired(false);

			builder.Property(x => x.areadiagnosticoID)
			  .HasColumnName("areadiagnosticoID")
			  .HasColumnType("bigint")
			  .IsRequired(false);

			builder.Property(x => x.diagnosticoID)
			  .HasColumnName("diagnosticoID")
			  .HasColumnType("bigint")
			  .IsRequired(false);

			builder.Property(x => x.sintomaID)
			  .HasColumnName("sintomaID")
			  .HasColumnType("bigint")
			  .IsRequired(false);

			builder.Property(x => x.areasintomaID)
			  .HasColumnName("areasintomaID")
			  .HasColumnType("bigint")
			  .IsRequired(false);

			builder.Property(x => x.condicionID)
			  .HasColumnName("condicionID")
			  .HasColumnType("bigint")
			  .IsRequired(false);

			// HasMaxLength and the nvarchar(60) type agree. EF Core does not check the length
			// before saving, so SQL Server raises an error for longer text instead of cutting it.
			builder.Property(x => x.descripcion)
			  .HasColumnName("descripcion")
			  .HasColumnType("nvarchar(60)")
			  .IsRequired(false)
			  .HasMaxLength(60);

			builder.Property(x => x.resolucionID)
			  .HasColumnName("resolucionID")
			  .HasColumnType("bigint")
			  .IsRequired(false);

			// A string key, so the tercero relationship joins on nvarchar(20). Without
			// HasPrincipalKey, it targets tercero's primary key, which must therefore be a string.
			builder.Property(x => x.trabajadorID)
			  .HasColumnName("trabajadorID")
			  .HasColumnType("nvarchar(20)")
			  .IsRequired(false)
			  .HasMaxLength(20);

			// Neither date column has a default or generated value configured, so each one stays
			// NULL unless the application sets it.
			builder.Property(x => x.fechacreacion)
			  .HasColumnName("fechacreacion")
			  .HasColumnType("datetime")
			  .IsRequired(false);

			builder.Property(x => x.fechafinalizacion)
			  .HasColumnName("fechafinalizacion")
			  .HasColumnType("datetime")
			  .IsRequired(false);

			// Foreign keys
			builder.HasOne(a => a.empresa).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_empresa");
			// The optional links (etapa, área, diagnóstico, síntoma, condición, resolución) use
			// ClientSetNull. EF Core nulls the key only in tracked dependents. The constraint
			// itself has no cascade, so untracked referencing rows block the principal's delete.
			builder.HasOne(a => a.gsareadiagnostico).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.areadiagnosticoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gsareadiagnostico");
			builder.HasOne(a => a.gsareasintoma).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.areasintomaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gsareasintoma");
			builder.HasOne(a => a.gscondicion).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.condicionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gscondicion");
			builder.HasOne(a => a.gsdiagnostico).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.diagnosticoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gsdiagnostico");
			builder.HasOne(a => a.gsetapareparacion).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.etapareparacionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gsetapareparacion");
			builder.HasOne(a => a.gsobjetoservicio).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.objetoservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gsobjetoservicio");
			builder.HasOne(a => a.gspedidoservicio).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.pedidoservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gspedidoservicio");
			builder.HasOne(a => a.gsrelacionobjetoservicio).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.relacionobjetoservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gsrelacionobjetoservicio");
			builder.HasOne(a => a.gsresolucion).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.resolucionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gsresolucion");
			builder.HasOne(a => a.gssintoma).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.sintomaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_gssintoma");
			// Unlike the other links, this navigation is named tercero but is keyed on
			// trabajadorID, under the constraint name
			// FK_gsitreparapedidoservicio_tercerotrabajador.
			builder.HasOne(a => a.tercero).WithMany(b => b.gsitreparapedidoservicios).HasForeignKey(c => c.trabajadorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitreparapedidoservicio_tercerotrabajador");

			// Indexes
			builder.HasIndex(x => new { x.etapareparacionID, x.empresaID })
			  .HasName("IX_gsitreparapedidoservicio_etapareparacion");
		}
    }
}
