/*
 * Maps the distrisepara entity onto dbo.distrisepara for Entity Framework Core. Each row ties a
 * distriactividad and an empresa to an optional document, tercero, location and quantity.
 * Configure sets the identity key, the column types, four foreign keys and a non-unique index on
 * the document link for lookups by document.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class distriseparaMap : IEntityTypeConfiguration<distrisepara>
    {
        public void Configure(EntityTypeBuilder<distrisepara> builder)
        {
            builder.ToTable("distrisepara", "dbo");
            builder.HasKey(x => x.id).HasName("PK_distrisepara").IsClustered();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            // Nullable, so a row may exist without a document; the key property documentID pairs
            // with the navigation documento in the relationship below.
            builder.Property(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.distriactividadID).HasColumnName("distriactividadID").HasColumnType("int").IsRequired();
            builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.ubicacion).HasColumnName("ubicacion").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // numeric(10,4) allows six digits before the point and four after, so the largest
            // value it holds is 999999.9999.
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(10,4)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            builder.HasOne(a => a.distriactividad).WithMany(b => b.distriseparas).HasForeignKey(c => c.distriactividadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_distrisepara_distriactividad");
            builder.HasOne(a => a.documento).WithMany(b => b.distriseparas).HasForeignKey(c => c.documentID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_distrisepara_document");
            builder.HasOne(a => a.empresa).WithMany(b => b.distriseparas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_distrisepara_empresa");
            // terceroID is a text key of up to 20 characters; deleting a tercero clears this key
            // only on rows the context is tracking.
            builder.HasOne(a => a.tercero).WithMany(b => b.distriseparas).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_distrisepara_tercero");

            builder.HasIndex(x => x.documentID).HasName("IX_distrisepara_documentID");
        }
    }
}
