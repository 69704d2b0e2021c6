/*
 * Maps informebinx onto dbo.informebinx for Entity Framework Core, giving each column its SQL
 * Server type and nullability, linking each row to one empresa, and making the pair nombre plus
 * autor unique.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;

namespace ERP.DAL.Core.Mapping
{
    public class informebinxMap : IEntityTypeConfiguration<informebinx>
    {
        public void Configure(EntityTypeBuilder<informebinx> builder)
        {
             builder.ToTable("informebinx", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_informebinx");
		    // ValueGeneratedNever: the caller must set id before inserting, EF sends it as given,
		    // and a repeated id violates the primary key at SaveChanges.
		    builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedNever();
		    builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(150)").IsRequired().HasMaxLength(150);
		    builder.Property(x => x.autor).HasColumnName(@"autor").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
		    builder.Property(x => x.compartido).HasColumnName(@"compartido").HasColumnType("bit").IsRequired();
		    builder.Property(x => x.contenido).HasColumnName(@"contenido").HasColumnType("varbinary(max)").IsRequired();
		    builder.Property(x => x.incluyedatos).HasColumnName(@"incluyedatos").HasColumnType("bit").IsRequired();
		    builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.informebinx).HasForeignKey(c => c.empresaID).HasConstraintName("FK_informebinx_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            // Composite unique index: the same nombre may appear under different autor values, but
            // the database rejects a second row with an equal pair when it is saved.
            builder.HasIndex(x => new { x.nombre, x.autor}).IsUnique().HasName("IX_informebinx");
        }
    }

}
