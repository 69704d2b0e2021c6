/*
 * Maps the ctasconceptonomi entity to the ctasconceptonomi table in the th schema, where each row
 * links a conceptonomina row to a company, with an optional areacosto row, optional debit and
 * credit accounts and an optional ajuste flag. The key is a database-generated integer, and a
 * unique index over the link columns keeps each combination to a single row. These settings take
 * effect once the configuration is applied to the model.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient; 
using Fennetix.Common.Core;
using ERP.Entities;
namespace ERP.DAL.Core.Mapping
{
	public class ctasconceptonomiMap : IEntityTypeConfiguration<ctasconceptonomi>
    {
        public void Configure(EntityTypeBuilder<ctasconceptonomi> builder)
        {
			// Table & Column Mappings
            builder.ToTable(@"ctasconceptonomi" ,@"th");
			// primary key
			builder.HasKey(x => x.id).HasName("PK_ctasconceptonomi").IsClustered(true);

			// Properties
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn((int)1L, 1);
            // conceptonominaID and empresaID are the only required links, while areacostoID, both
            // account keys and ajuste may be null, so a row can name a concept without giving any
            // accounts.
            builder.Property(x => x.conceptonominaID).HasColumnName(@"conceptonominaID").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3);
            builder.Property(x => x.areacostoID).HasColumnName(@"areacostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.ctadebitoID).HasColumnName(@"ctadebitoID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctacreditoID).HasColumnName(@"ctacreditoID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ajuste).HasColumnName(@"ajuste").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
			
			// Relationships
            builder.HasOne(a => a.areacosto)
                .WithMany(b => b.ctasconceptonomis)
                .HasForeignKey(c => c.areacostoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasconceptonomi_areacosto");
            builder.HasOne(a => a.conceptonomina)
                .WithMany(b => b.ctasconceptonomis)
                .HasForeignKey(c => c.conceptonominaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasconceptonomi_conceptonomina");
            // The credit and debit keys each have their own inverse collection on the principal
            // side, which keeps the two account relationships separate instead of letting them
            // merge into one.
            builder.HasOne(a => a.cuentacr)
                .WithMany(b => b.ctasconceptonomis_ctacreditoID)
                .HasForeignKey(c => c.ctacreditoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasconceptonomi_cuentacr");
            builder.HasOne(a => a.cuentadb)
                .WithMany(b => b.ctasconceptonomis_ctadebitoID)
                .HasForeignKey(c => c.ctadebitoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasconceptonomi_cuentadb");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.ctasconceptonomis)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasconceptonomi_empresa");
				// empresaID is not part of this index, so a combination of cost area, concept,
				// credit account, debit account and ajuste can exist only once across all
				// companies. For example, two companies cannot both map the same concept and area
				// to the same two accounts with the same ajuste value.
				builder.HasIndex(x => new { x.areacostoID, x.conceptonominaID, x.ctacreditoID, x.ctadebitoID, x.ajuste }).IsUnique().HasName("IX_ctasconceptonomi");
		
		}
	}
}
