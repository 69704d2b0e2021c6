/*
 * Maps gsobjetoservicio rows to the dbo.gsobjetoservicio table, keyed on id, and links each row to
 * an articulo, an empresa and a gsgrupoobjetoservicio, each of which lists its rows in
 * gsobjetoservicios.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gsobjetoservicioMap : IEntityTypeConfiguration<gsobjetoservicio>
    {
        public void Configure(EntityTypeBuilder<gsobjetoservicio> builder)
        {
            builder.ToTable("gsobjetoservicio", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gsobjetoservicio");
            // ClientSetNull sets no cascade in the database: deleting a principal does not remove
            // these rows, and EF only clears the foreign key of dependents it is already tracking.
            builder.HasOne(a => a.articulo).WithMany(b => b.gsobjetoservicios).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsobjetoservicio_articulo");
            builder.HasOne(a => a.empresa).WithMany(b => b.gsobjetoservicios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsobjetoservicio_empresa");
            builder.HasOne(a => a.gsgrupoobjetoservicio).WithMany(b => b.gsobjetoservicios).HasForeignKey(c => c.grupoobjetoservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsobjetoservicio_gsgrupoobjetoservicio");
        }
    }
}
