/*
 * Maps itcontabrela to dbo.itcontabrela, keyed on id, with each row tied through documentID to a
 * documento that lists them in itcontabrelas. Deleting that documento does not cascade to them.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class itcontabrelaMap : IEntityTypeConfiguration<itcontabrela>
    {
        public void Configure(EntityTypeBuilder<itcontabrela> builder)
        {
            builder.ToTable("itcontabrela", "dbo");
            builder.HasKey(x => x.id).HasName("PK_itcontabrela");
            builder.HasOne(a => a.documento).WithMany(b => b.itcontabrelas).HasForeignKey(c => c.documentID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itcontabrela_documento");
        }
    }
}
