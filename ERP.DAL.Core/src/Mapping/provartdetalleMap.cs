/*
 * Maps the provartdetalle entity onto the dbo.provartdetalle table, whose rows each belong to one
 * provart row through provartID. The columns mirror the cost, discount and date fields of provart,
 * but here all cost and discount columns are required, and ciudadID is added as an optional link
 * to ciudad. A unique index lets each provart have at most one detail row per ciudadID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class provartdetalleMap : IEntityTypeConfiguration<provartdetalle>
    {
        public void Configure(EntityTypeBuilder<provartdetalle> builder)
        {
            builder.ToTable("provartdetalle", "dbo");
            builder.HasKey(x => x.id)
                .IsClustered().HasName("PK_provartdetalle");
            // As in provart, SQL Server generates id starting at 1 and stepping by 1.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.provartID).HasColumnName(@"provartID").HasColumnType("int").IsRequired();
            builder.Property(x => x.activo).HasColumnName(@"activo").HasColumnType("bit").IsRequired();
            builder.Property(x => x.fechadesde).HasColumnName(@"fechadesde").HasColumnType("date").IsRequired();
            builder.Property(x => x.fechahasta).HasColumnName(@"fechahasta").HasColumnType("date").IsRequired();
            // These numeric(15,2) columns are required, so a detail row cannot be saved with a
            // null cost or discount.
            builder.Property(x => x.vrcosto).HasColumnName(@"vrcosto").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.vrcosto2).HasColumnName(@"vrcosto2").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pdtoc1).HasColumnName(@"pdtoc1").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pdtoc2).HasColumnName(@"pdtoc2").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pdtoc3).HasColumnName(@"pdtoc3").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pdtof1).HasColumnName(@"pdtof1").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pdtof2).HasColumnName(@"pdtof2").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pdtof3).HasColumnName(@"pdtof3").HasColumnType("numeric(15,2)").IsRequired();
            // ciudadID is optional, so a detail row need not name a ciudad.
            builder.Property(x => x.ciudadID).HasColumnName(@"ciudadID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.vrcostoflete).HasColumnName(@"vrcostoflete").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.tarivafleteID).HasColumnName(@"tarivafleteID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.HasOne(a => a.ciudad).WithMany(b => b.provartdetalles).HasForeignKey(c => c.ciudadID).HasConstraintName(@"FK_provartdetalle_ciudad").OnDelete(DeleteBehavior.ClientSetNull);
            // provartID is required and no OnDelete is set, so EF's default cascade removes detail
            // rows together with their provart.
            builder.HasOne(a => a.provart).WithMany(b => b.provartdetalles).HasForeignKey(c => c.provartID).HasConstraintName(@"FK_provartdetalle_provart");
            builder.HasOne(a => a.tariva).WithMany(b => b.provartdetalles).HasForeignKey(c => c.tarivafleteID).HasConstraintName(@"FK_provartdetalle_tarivaID").OnDelete(DeleteBehavior.ClientSetNull);
            // Because ciudadID is nullable, EF's SQL Server provider by convention filters this
            // unique index to rows where ciudadID is not null, so a provart can have many detail
            // rows without a ciudad but only one for each given ciudadID.
            builder.HasIndex(x => new { x.provartID, x.ciudadID  }).HasName("IXU_provartdetalle_ciudadID").IsUnique();
        }
    }
}
