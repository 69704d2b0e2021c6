/*
 * Maps uvt to dbo.uvt. Each row pairs an año with a valor under an identity key and links to a
 * required empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping;

public class uvtMap : IEntityTypeConfiguration<uvt>
{
    public void Configure(EntityTypeBuilder<uvt> builder)
    {
        builder.ToTable("uvt", "dbo");
        builder.HasKey(x => x.id).HasName("PK_uvt").IsClustered();
        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        builder.Property(x => x.año).HasColumnName(@"año").HasColumnType("int").IsRequired();
        // numeric(7,2) holds two decimals and at most five integer digits, so 99999.99 is the
        // largest value. A value of 100000 does not fit, and extra decimals are rounded by SQL
        // Server.
        builder.Property(x => x.valor).HasColumnName(@"valor").HasColumnType("numeric(7,2)").IsRequired();
        builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
        builder.HasOne(a => a.empresa).WithMany(b => b.uvts).HasForeignKey(c => c.empresaID).HasConstraintName("FK_uvt_empresa").OnDelete(DeleteBehavior.ClientSetNull);
    }
}
