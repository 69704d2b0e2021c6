/*
 * Maps the reteporcefijo entity to table th.reteporcefijo in Entity Framework Core. Each row holds
 * a date span, a vrdesde/vrhasta pair, a rate, adicion and deduccion amounts and a required
 * empresa link.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
 
namespace ERP.DAL.Core.Mapping
{
    public class reteporcefijoMap : IEntityTypeConfiguration<reteporcefijo>
    {
        public void Configure(EntityTypeBuilder<reteporcefijo> builder)
        {
            builder.ToTable("reteporcefijo", "th");
		    builder.HasKey(x => x.id).HasName("PK_reteporcefijo").IsClustered();

		    // Uses the same identity scheme as the other mappings, with the database numbering
		    // rows from 1 in steps of 1.
		    builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.fechaini).HasColumnName(@"fechaini").HasColumnType("date").IsRequired(); 
            builder.Property(x => x.fechafin).HasColumnName(@"fechafin").HasColumnType("date").IsRequired(false);
            // numeric(7,2) holds up to five integer digits and two decimals, so 99999.99 is the
            // largest value. The same limit applies to vrhasta, tasa, adicion and deduccion.
            builder.Property(x => x.vrdesde).HasColumnName(@"vrdesde").HasColumnType("numeric(7,2)").IsRequired(); 
            // Nullable, unlike vrdesde, so a row may store no vrhasta value.
            builder.Property(x => x.vrhasta).HasColumnName(@"vrhasta").HasColumnType("numeric(7,2)").IsRequired(false);
            builder.Property(x => x.tasa).HasColumnName(@"tasa").HasColumnType("numeric(7,2)").IsRequired(); 
            builder.Property(x => x.detalle).HasColumnName(@"detalle").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired(); 
            builder.Property(x => x.adicion).HasColumnName(@"adicion").HasColumnType("numeric(7,2)").IsRequired(); 
            builder.Property(x => x.deduccion).HasColumnName(@"deduccion").HasColumnType("numeric(7,2)").IsRequired(); 

            // Deleting an empresa that rows here still reference is refused by the database, since
            // ClientSetNull adds no delete action to the constraint.
            builder.HasOne(a => a.empresa).WithMany(b => b.reteporcefijos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reteporcefijo_empresa");
        }
    }
}
