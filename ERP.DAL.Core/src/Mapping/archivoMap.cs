/*
 * Maps the archivo entity onto table gd.archivo for Entity Framework Core, which calls Configure
 * while building its model and reuses that model for later queries and saves. Configure sets the
 * key, each column's SQL type and nullability, the two foreign keys to clasifidoc and empresa, and
 * a unique index on codigo, so the database table and this mapping must agree for reads and writes
 * to work.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class archivoMap : IEntityTypeConfiguration<archivo>
    {
        public void Configure(EntityTypeBuilder<archivo> builder)
        {
            // Primary Key
            builder.ToTable("archivo", "gd");
            // id is both the key and the clustered index, so rows are stored in id order; the
            // identity setup below makes SQL Server assign id on insert, and EF reads it back into
            // the entity after SaveChanges.
            builder.HasKey(x => x.id).HasName("PK_archivo").IsClustered();

            // Properties
            builder.Property(x => x.id)
                .IsRequired()
                .ValueGeneratedOnAdd()
                .HasColumnName("id")
                .HasColumnType("int")
                .UseIdentityColumn();

            // nvarchar(10) caps codigo at 10 characters, and a longer value fails at the database
            // on save; the unique index at the end covers the whole table, so a second row with
            // the same codigo is rejected even for a different empresa.
            builder.Property(x => x.codigo)
                .IsRequired()
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(10)")
                .HasMaxLength(10);

            builder.Property(x => x.observacion)
                .IsRequired()
                .HasColumnName("observacion")
                .HasColumnType("nvarchar(2000)")
                .HasMaxLength(2000);

            builder.Property(x => x.versiona)
                .IsRequired()
                .HasColumnName("versiona")
                .HasColumnType("int");

            builder.Property(x => x.clasifidocID)
                .IsRequired()
                .HasColumnName("clasifidocID")
                .HasColumnType("int");

            builder.Property(x => x.estado)
                .IsRequired(false)
                .HasColumnName("estado")
                .HasColumnType("nvarchar(20)")
                .HasMaxLength(20);

            builder.Property(x => x.tipo)
                .IsRequired(false)
                .HasColumnName("tipo")
                .HasColumnType("nvarchar(20)")
                .HasMaxLength(20);

            builder.Property(x => x.urldropbox)
                .IsRequired(false)
                .HasColumnName("urldropbox")
                .HasColumnType("nvarchar(4000)")
                .HasMaxLength(4000);

            builder.Property(x => x.ubicacion)
                .IsRequired(false)
                .HasColumnName("ubicacion")
                .HasColumnType("nvarchar(4000)")
                .HasMaxLength(4000);

            builder.Property(x => x.anulado)
                .IsRequired()
                .HasColumnName("anulado")
                .HasColumnType("bit");

            // The datetime type, not datetime2, rounds stored times to about 3 milliseconds, and a
            // value before 1753 fails on save.
            builder.Property(x => x.fcreo)
                .IsRequired(false)
                .HasColumnName("fcreo")
                .HasColumnType("datetime");

            builder.Property(x => x.creadopor)
                .IsRequired(false)
                .HasColumnName("creadopor")
                .HasColumnType("nvarchar(25)")
                .HasMaxLength(25);

            builder.Property(x => x.fupdate)
                .IsRequired(false)
                .HasColumnName("fupdate")
                .HasColumnType("datetime");

            builder.Property(x => x.modifipor)
                .IsRequired(false)
                .HasColumnName("modifipor")
                .HasColumnType("nvarchar(25)")
                .HasMaxLength(25);

            builder.Property(x => x.empresaID)
                .IsRequired()
                .HasColumnName("empresaID")
                .HasColumnType("int");

            // Relationships
            builder.HasOne(a => a.clasifidoc)
                .WithMany(b => b.archivos)
                .HasForeignKey(c => c.clasifidocID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_archivo_clasifidoc");

            // ClientSetNull adds no database cascade, and empresaID and clasifidocID are both NOT
            // NULL, so neither can be nulled; an empresa or clasifidoc still referenced by archivo
            // rows cannot be deleted until those rows are removed or repointed.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.archivos)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_archivo_empresa");

            // Indexes
            builder.HasIndex(x => x.codigo)
                .IsUnique()
                .HasName("IX_archivo_codigo");
        }
    }
}
