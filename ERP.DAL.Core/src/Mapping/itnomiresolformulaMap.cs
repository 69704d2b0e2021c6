/*
 * Maps itnomiresolformula to the th schema as a one-to-one extension of itnomi. Its id is both the
 * primary key and the foreign key, so each row shares its id with one itnomi.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class itnomiresolformulaMap : IEntityTypeConfiguration<itnomiresolformula>
    {
        public void Configure(EntityTypeBuilder<itnomiresolformula> builder)
        {
            builder.ToTable("itnomiresolformula", "th");
            builder.HasKey(x => x.id).HasName("PK_itnomiresolformula");
            builder.HasOne(a => a.itnomi).WithOne(b => b.itnomiresolformula).HasForeignKey<itnomiresolformula>(c => c.id).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomiresolformula_itnomi");
        }
    }
}
