/*
 * Maps company logos to dbo.logoempresa. Each row has an optional image and a required empresaID,
 * and because the relationship is one-to-many, one company can have several logo rows.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Metadata;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class logoempresaMap : IEntityTypeConfiguration<logoempresa>
    {
       public void Configure(EntityTypeBuilder<logoempresa> builder)
       {
		    builder.ToTable("logoempresa", "dbo");
		    builder.HasKey(x => x.id).IsClustered().HasName("PK_logoempresa");
		
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			// The image type with a maximum length of int.MaxValue (2,147,483,647 bytes) lets a
			// logo take up to about 2 GB, or be null.
			builder.Property(x => x.logo).HasColumnName("logo").HasColumnType("image(2147483647)").IsRequired(false).HasMaxLength(int.MaxValue);
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

		    builder.HasOne(a => a.empresa).WithMany(b => b.logoempresas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_logoempresa_empresa").OnDelete(DeleteBehavior.ClientSetNull);


       }
    }
}
