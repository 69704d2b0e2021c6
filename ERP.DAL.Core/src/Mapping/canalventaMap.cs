/*
 * Maps canalventa to dbo.canalventa. Each row is keyed by a two-character code that the
 * application supplies and belongs to an empresa. A self-reference links the rows into a tree of
 * parent and child channels.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class canalventaMap : IEntityTypeConfiguration<canalventa>
    {
        public void Configure(EntityTypeBuilder<canalventa> builder)
        {
            // Table & column mapping
            builder.ToTable("canalventa", "dbo");
            builder.HasKey(x => x.codigo).HasName("PK_canalventa").IsClustered();
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2).ValueGeneratedNever();
            // canalpadreID refers to the codigo of another row in this table, which is why it has
            // the same nvarchar(2) type. A null value marks a top-level channel, and the parent's
            // canalventas collection lists its direct children.
            builder.Property(x => x.canalpadreID).HasColumnName(@"canalpadreID").HasColumnType("nvarchar(2)").IsRequired(false).HasMaxLength(2);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.canalpadre).WithMany(b => b.canalventas).HasForeignKey(c => c.canalpadreID).HasConstraintName("FK_canalventa_canalventa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.canalventas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_canalventa_empresa").OnDelete(DeleteBehavior.ClientSetNull);

        }
    }
}
