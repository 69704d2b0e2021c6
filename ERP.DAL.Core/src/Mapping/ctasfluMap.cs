/*
 * Maps the ctasflu entity to dbo.ctasflu using a composite key of codigo and tipo that the
 * application must supply. Each row has required links to an account and a company and an optional
 * link to a tipodoc row.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient; 
using Fennetix.Common.Core;
using ERP.Entities;
namespace ERP.DAL.Core.Mapping
{
	public class ctasfluMap : IEntityTypeConfiguration<ctasflu>
    {
        public void Configure(EntityTypeBuilder<ctasflu> builder)
        {
			// Table & Column Mappings
            builder.ToTable(@"ctasflu" ,@"dbo");
			// primary key
			builder.HasKey(x => new { x.codigo,x.tipo }).HasName("PK_ctasflu_1").IsClustered(true);

			// Properties
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15).ValueGeneratedNever();
            // ValueGeneratedNever on both key parts means EF sends the given values on insert and
            // expects no generated ones. Because codigo is also the account foreign key, each
            // account has at most one row per one-character tipo.
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1).ValueGeneratedNever();
            builder.Property(x => x.tipodoc).HasColumnName(@"tipodoc").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
			
			// Relationships
            builder.HasOne(a => a.cuenta)
                .WithMany(b => b.ctasflus)
                .HasForeignKey(c => c.codigo)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasflu_cuenta");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.ctasflus)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasflu_empresa");
            // tipodoc is nullable, so a row may have no tipodoc link at all.
            builder.HasOne(a => a.tipodoc_tipodoc)
                .WithMany(b => b.ctasflus)
                .HasForeignKey(c => c.tipodoc)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctasflu_tipodoc");
		
		}
	}
}
