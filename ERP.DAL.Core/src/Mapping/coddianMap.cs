/*
 * Maps coddian to dbo.coddian, with an identity key, a required company and an optional
 * formatodian link through formatoID. EF Core uses these names, types and lengths for migrations
 * and saves.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class coddianMap : IEntityTypeConfiguration<coddian>
    {
        public void Configure(EntityTypeBuilder<coddian> builder)
        {
            builder.ToTable("coddian", "dbo");
            builder.HasKey(x => x.id).HasName("PK_coddian").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.formatoID).HasColumnName("formatoID").HasColumnType("int").IsRequired(false);
            // codigo is required and at most four characters, so longer values fail when saved.
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);
            builder.Property(x => x.grupo).HasColumnName("grupo").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);

            builder.HasOne(a => a.empresa).WithMany(b => b.coddianes).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_coddian_empresa");
            // formatoID may be null, so a row can exist without a format. Deleting a format nulls
            // this key only on tracked rows.
            builder.HasOne(a => a.formatodian).WithMany(b => b.coddianes).HasForeignKey(c => c.formatoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_coddian_formatodian");
        }
    }
}
