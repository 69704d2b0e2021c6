/*
 * Maps the zona entity to dbo.zona. Its clustered key is codigo, a string of up to three
 * characters that is never generated, so the caller must set it before saving. The table holds
 * optional name, ccostoID and user and date columns, a required empresaID, and the row-version
 * column versionfila. zona is linked to ccosto through ccostoID and to empresa through empresaID,
 * each as the many side of a one-to-many relationship.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;
public class zonaMap : IEntityTypeConfiguration<zona>
{
    public void Configure(EntityTypeBuilder<zona> builder)
    {
        builder.ToTable("zona", "dbo");

        //Llave primaria
        builder.HasKey(x => x.codigo).HasName("PK_zona").IsClustered();

        //Campos
        builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3).ValueGeneratedNever();

        builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

        // ccostoID is nullable, so a zona may exist without a related ccosto.
        builder.Property(x => x.ccostoID).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);

        // As a row version, versionfila is set by the database on every write and added to the
        // WHERE clause of EF updates and deletes, so saving a row that another writer has changed
        // since it was read throws DbUpdateConcurrencyException.
        builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsFixedLength().IsRequired().HasMaxLength(8).IsRowVersion();

        builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);

        builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);

        builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);

        builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);

        // empresaID is a required int, so every zona must reference an empresa.
        builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

        //Relaciones
        builder.HasOne(a => a.ccosto)
            .WithMany(b => b.zonas)
            .HasForeignKey(c => c.ccostoID)
            .HasConstraintName("FK_zona_ccosto")
            .OnDelete(DeleteBehavior.ClientSetNull);

        // With ClientSetNull, the database foreign keys get no delete action. Deleting a parent
        // row that still has zonas is therefore refused by the database, unless EF has first set
        // the key to null on tracked zonas, which is possible only for the nullable ccostoID.
        builder.HasOne(a => a.empresa)
            .WithMany(b => b.zonas)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_zona_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);

    }
}
