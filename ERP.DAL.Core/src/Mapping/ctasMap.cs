/*
 * Maps the ctas entity to the dbo.ctas table for Entity Framework Core, giving each row a
 * database-generated integer key, fixed column types and lengths, required links to an account and
 * a company, and two unique indexes. Configure only records these settings on the builder, and
 * they take effect once the configuration is applied while the context builds its model.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient; 
using Fennetix.Common.Core;
using ERP.Entities;
namespace ERP.DAL.Core.Mapping
{
	public class ctasMap : IEntityTypeConfiguration<ctas>
    {
        public void Configure(EntityTypeBuilder<ctas> builder)
        {
			// Table & Column Mappings
            builder.ToTable(@"ctas" ,@"dbo");
			// primary key
			builder.HasKey(x => x.ctasid).HasName("PK_ctas").IsClustered(true);

			// Properties
            builder.Property(x => x.ctasid).HasColumnName(@"ctasid").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn((int)1L, 1);
            // tipocuentaEnum and cuentaID are both required, with lengths fixed at 40 and 15, so
            // the database refuses a null or longer value when it is saved.
            builder.Property(x => x.tipocuentaEnum).HasColumnName(@"tipocuentaEnum").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);
            builder.Property(x => x.cuentaID).HasColumnName(@"cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.nocargarenfiltro).HasColumnName(@"nocargarenfiltro").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);
			
			// Relationships
            builder.HasOne(a => a.cuenta)
                .WithMany(b => b.ctas)
                .HasForeignKey(c => c.cuentaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctas_cuenta");
            // With ClientSetNull nothing cascades in the database, so an account or company still
            // referenced by ctas rows cannot be deleted there.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.ctas)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("FK_ctas_empresa");
				builder.HasIndex(x => new { x.tipocuentaEnum, x.cuentaID }).IsUnique().HasName("IX_ctas");
				// Because cuentaID alone is unique, an account can appear in only one ctas row, so
				// it can never carry two different tipocuentaEnum values.
				builder.HasIndex(x => x.cuentaID).IsUnique().HasName("IX_ctas_cuentaID");
		
		}
	}
}
