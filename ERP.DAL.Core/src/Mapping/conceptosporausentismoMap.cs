/*
 * Maps conceptosporausentismo to th.conceptosporausentismo for EF Core, keyed on id, and links
 * each row to both a concepto and a conceptoausentismo, which makes it a join between those two
 * entities.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class conceptosporausentismoMap : IEntityTypeConfiguration<conceptosporausentismo>
    {
        public void Configure(EntityTypeBuilder<conceptosporausentismo> builder)
        {
            builder.ToTable("conceptosporausentismo", "th");
            builder.HasKey(x => x.id).HasName("PK_conceptosporausentismo");
            // Each foreign key has its own suffixed inverse collection, so EF keeps conceptoID and
            // conceptoausentismoID as two distinct relationships.
            builder.HasOne(a => a.concepto).WithMany(b => b.conceptosporausentismos_conceptoID).HasForeignKey(c => c.conceptoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptosporausentismo_concepto");
            // Neither link cascades in the database; deleting either principal makes EF null the
            // matching foreign key only on loaded rows.
            builder.HasOne(a => a.conceptoausentismo).WithMany(b => b.conceptosporausentismos_conceptoausentismoID).HasForeignKey(c => c.conceptoausentismoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptosporausentismo_conceptoausentismo");
        }
    }
}
