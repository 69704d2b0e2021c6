/*
 * Maps inforiesgodet rows to dbo.inforiesgodet, keyed on id, as children of an inforiesgo that
 * also belong to an empresa and a tercero. Each of those principals reaches its rows through
 * inforiesgodets.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class inforiesgodetMap : IEntityTypeConfiguration<inforiesgodet>
    {
        public void Configure(EntityTypeBuilder<inforiesgodet> builder)
        {
            builder.ToTable("inforiesgodet", "dbo");
            builder.HasKey(x => x.id).HasName("PK_inforiesgodet");
            builder.HasOne(a => a.empresa).WithMany(b => b.inforiesgodets).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_inforiesgodet_empresa");
            // Deleting an inforiesgo does not cascade to these rows; EF clears inforiesgoID only
            // on rows it is tracking.
            builder.HasOne(a => a.inforiesgo).WithMany(b => b.inforiesgodets).HasForeignKey(c => c.inforiesgoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_inforiesgodet_inforiesgo");
            builder.HasOne(a => a.tercero).WithMany(b => b.inforiesgodets).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_inforiesgodet_tercero");
        }
    }
}
