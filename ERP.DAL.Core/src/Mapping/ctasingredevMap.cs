/*
 * Maps the ctasingredev entity to dbo.ctasingredev, where each row pairs two required account
 * keys, ctaingreID and ctadevvenID, for one company, optionally narrowed by a grupoctas row and a
 * tariva row. The key is a database-generated integer, and a unique index limits each grupoctas
 * and tariva pair to one row.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient; 
using Fennetix.Common.Core;
using ERP.Entities;
namespace ERP.DAL.Core.Mapping
{
	public class ctasingredevMap : IEntityTypeConfiguration<ctasingredev>
    {
        public void Configure(EntityTypeBuilder<ctasingredev> builder)
        {
			// Table & Column Mappings
            builder.ToTable(@"ctasingredev" ,@"dbo");
			// primary key
			builder.HasKey(x => x.id).HasName("PK_ctasingredevIt").IsClustered(true);

			// Properties
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn((int)1L, 1);
            builder.Property(x => x.grupoctasID).HasColumnName(@"grupoctasID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.tarivaID).HasColumnName(@"tarivaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.ctaingreID).HasColumnName(@"ctaingreID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.ctadevvenID).HasColumnName(@"ctadevvenID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // Unlike the nullable fupdate in ctasMap, fupdate is required here, so every insert
            // must supply a value.
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired();
			
			// Relationships
            builder.HasOne(a => a.ctadevven)
                .WithMany(b => b.ctasingredev_ctadevvenID)
                .HasForeignKey(c => c.ctadevvenID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasingredevIt_ctadevvenID");
            // ctaingreID and ctadevvenID each have their own inverse collection, which keeps the
            // two account relationships distinct. Both keys are required, so neither account can
            // be left out.
            builder.HasOne(a => a.ctaingre)
                .WithMany(b => b.ctasingredev_ctaingreID)
                .HasForeignKey(c => c.ctaingreID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasingredevIt_ctaingreID");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.ctasingredev)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasingredev_empresa");
            builder.HasOne(a => a.grupoctas)
                .WithMany(b => b.ctasingredev)
                .HasForeignKey(c => c.grupoctasID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasingredev_grupoctas");
            builder.HasOne(a => a.tariva)
                .WithMany(b => b.ctasingredev)
                .HasForeignKey(c => c.tarivaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasingredevIt_tarivaID");
				// The index leaves out empresaID and the account keys, so a given grupoctasID and
				// tarivaID pair can have only one row across all companies. As a result, each pair
				// resolves to exactly one ctaingreID and one ctadevvenID.
				builder.HasIndex(x => new { x.grupoctasID, x.tarivaID }).IsUnique().HasName("IX_ctasingredev_tariva");
		
		}
	}
}
