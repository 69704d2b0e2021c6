/*
 * Maps codeudor to dbo.codeudor for EF Core, keyed on id, with three many-to-one links: the owning
 * empresa, the deudor through deudorID, and the tercero referenced by codeudorID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class codeudorMap : IEntityTypeConfiguration<codeudor>
    {
        public void Configure(EntityTypeBuilder<codeudor> builder)
        {
            builder.ToTable("codeudor", "dbo");
            builder.HasKey(x => x.id).HasName("PK_codeudor");
            builder.HasOne(a => a.empresa).WithMany(b => b.codeudores).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_codeudor_empresa");
            // deudorID and codeudorID each name their own inverse collection (codeudores_deudorID
            // and codeudores_codeudorID), so EF treats them as two separate relationships and does
            // not merge them onto one navigation.
            builder.HasOne(a => a.deudor).WithMany(b => b.codeudores_deudorID).HasForeignKey(c => c.deudorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_codeudor_deudor");
            // Like the other links, this one has no database cascade; EF nulls codeudorID only on
            // tracked rows.
            builder.HasOne(a => a.tercero_codeudorID).WithMany(b => b.codeudores_codeudorID).HasForeignKey(c => c.codeudorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_codeudor_tercero_codeudorID");
        }
    }
}
