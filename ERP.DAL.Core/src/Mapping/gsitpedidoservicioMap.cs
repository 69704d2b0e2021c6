/*
 * Maps the gsitpedidoservicio entity to the dbo.gsitpedidoservicio table through the EF Core
 * fluent API. Configure sets the clustered identity key, each column's SQL type, length and
 * nullability, then the nine links to other entities and a unique composite index. It ends by
 * calling InitializePartial, which drops one property from the mapping. The model builder runs
 * Configure once, when the model is built, for any context that applies this configuration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
// gsitpedidoservicio

    public class gsitpedidoservicioMap : IEntityTypeConfiguration<gsitpedidoservicio>
    {
        /// <summary>
        /// Properties marked IsRequired(false) become NULL-able columns, and the rest become NOT
        /// NULL, so inserts fail at the database if a required value is missing.
        /// </summary>
        public void Configure(EntityTypeBuilder<gsitpedidoservicio> builder)
        {
            builder.ToTable("gsitpedidoservicio", "dbo");
            // The single-column key is written as an anonymous type, the form also used for
            // composite keys; IsClustered makes it the table's physical row order.
            builder.HasKey(x => new  { x.id }).HasName("PK_gsitpedidoservicio").IsClustered();
    
            // The database assigns id on insert, starting at 1 and rising by 1, so EF sends no
            // value for new rows and reads the generated one back after SaveChanges.
            builder.Property(x => x.id).HasColumnType("bigint").HasColumnName("id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed: 1, increment: 1);
            builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName("empresaID").IsRequired();
            builder.Property(x => x.pedidoservicioID).HasColumnType("bigint").HasColumnName("pedidoservicioID").IsRequired();
            builder.Property(x => x.orden).HasColumnType("int").HasColumnName("orden").IsRequired();
            builder.Property(x => x.idexterno).HasColumnType("bigint").HasColumnName("idexterno").IsRequired(false);
            builder.Property(x => x.tipotransaccion).HasColumnType("int").HasColumnName("tipotransaccion").IsRequired();
            builder.Property(x => x.objetoservicioID).HasColumnType("bigint").HasColumnName("objetoservicioID").IsRequired(false);
            builder.Property(x => x.tareaservicioID).HasColumnType("bigint").HasColumnName("tareaservicioID").IsRequired(false);
            builder.Property(x => x.categoriaproyectoID).HasColumnType("bigint").HasColumnName("categoriaproyectoID").IsRequired(false);
            builder.Property(x => x.descripcion).HasColumnType("nvarchar(1000)").HasColumnName("descripcion").IsRequired(false).HasMaxLength(1000);
            // numeric(15,4) keeps four decimals and at most 11 digits before the point, so
            // 12345.6789 fits but 123456789012 does not.
            builder.Property(x => x.cantidad).HasColumnType("numeric(15,4)").HasColumnName("cantidad").IsRequired();
            builder.Property(x => x.cantestimada).HasColumnType("numeric(15,4)").HasColumnName("cantestimada").IsRequired();
            builder.Property(x => x.vrtotal).HasColumnType("numeric(15,4)").HasColumnName("vrtotal").IsRequired();
            builder.Property(x => x.fechahorainicio).HasColumnType("datetime").HasColumnName("fechahorainicio").IsRequired(false);
            builder.Property(x => x.fechahorafinal).HasColumnType("datetime").HasColumnName("fechahorafinal").IsRequired(false);
            builder.Property(x => x.articuloID).HasColumnType("nvarchar(35)").HasColumnName("articuloID").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.horaempezardespues).HasColumnType("datetime").HasColumnName("horaempezardespues").IsRequired(false);
            builder.Property(x => x.horaterminaantes).HasColumnType("datetime").HasColumnName("horaterminaantes").IsRequired(false);
            // trabajadorID is a required string key, limited to 20 characters, that also serves as
            // the foreign key to trabajador.
            builder.Property(x => x.trabajadorID).HasColumnType("nvarchar(20)").HasColumnName("trabajadorID").IsRequired().HasMaxLength(20);
            builder.Property(x => x.inventdimID).HasColumnType("bigint").HasColumnName("inventdimID").IsRequired(false);
            builder.Property(x => x.relacionobjetoservicioID).HasColumnType("bigint").HasColumnName("relacionobjetoservicioID").IsRequired(false);
            builder.Property(x => x.registrado).HasColumnType("bit").HasColumnName("registrado").IsRequired();

            // Foreign
            builder.HasOne(a => a.articulo).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_articulo");
            // With ClientSetNull, EF clears the foreign key on tracked dependents when the
            // principal is deleted, while the database constraint itself takes no cascade action.
            builder.HasOne(a => a.categoriaproyecto).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.categoriaproyectoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_gscategoriaproyecto");
            builder.HasOne(a => a.empresa).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_empresa");
            builder.HasOne(a => a.gsobjetoservicio).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.objetoservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_gsobjetoservicio");
            builder.HasOne(a => a.gspedidoservicio).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.pedidoservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_pedidoservicio");
            builder.HasOne(a => a.gsrelacionobjetoservicio).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.relacionobjetoservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_gsrelacionobjetoservicio");
            builder.HasOne(a => a.gstareaservicio).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.tareaservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_gstareaservicio");
            builder.HasOne(a => a.inventdim).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.inventdimID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_inventdim");
            builder.HasOne(a => a.trabajador).WithMany(b => b.gsitpedidoservicios).HasForeignKey(c => c.trabajadorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsitpedidoservicio_trabajador");

            // Indexes
            builder.HasIndex(x => new { x.empresaID, x.pedidoservicioID, x.orden }, "IX_gsitpedidoservicio_pedservorden").IsUnique();
            // Runs after all the mappings above, so changes made here apply on top of them.
            this.InitializePartial(builder);
        }

        private void InitializePartial(EntityTypeBuilder<gsitpedidoservicio> builder)
        {
            // Leaves docusref out of the model, so it has no column and its value is neither saved
            // nor loaded by EF.
            builder.Ignore(t => t.docusref);
        }
    }
}
