/*
 * Maps conceptoretecod to the th schema instead of dbo, keyed by the capitalized Id property, with
 * each row pointing to one conceptonomina through conceptonominaID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class conceptoretecodMap : IEntityTypeConfiguration<conceptoretecod>
    {
        public void Configure(EntityTypeBuilder<conceptoretecod> builder)
        {
            builder.ToTable("conceptoretecod", "th");
            builder.HasKey(x => x.Id).HasName("PK_conceptoretecod");
            // Removing a conceptonomina does not cascade in the database; EF nulls
            // conceptonominaID only on the rows it tracks.
            builder.HasOne(a => a.conceptonomina).WithMany(b => b.conceptoretecodes).HasForeignKey(c => c.conceptonominaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptoretecod_conceptonomina");
        }
    }
}
