/*
 * Maps licrecurso onto dbo.licrecurso for EF Core. Each row has an identity id, required links to
 * one liccuentausuario and one articulo, a tinyint estado, and an optional free-text datos column.
 * Both relationships are many-to-one, and the related entities reach these rows through their
 * licrecursos collections. Other mappings hang licrecursoempresa and licrecursoversionaplicacion
 * rows off this key.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class licrecursoMap : IEntityTypeConfiguration<licrecurso>
    {
        public void Configure(EntityTypeBuilder<licrecurso> builder)
        {
            builder.ToTable("licrecurso", "dbo");

            builder.HasKey(x => new { x.id }).HasName("PK_licrecurso").IsClustered();

            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1);

            builder.Property(x => x.cuentausuarioID)
                .HasColumnName(@"cuentausuarioID")
                .HasColumnType("int")
                .IsRequired();

            // The articulo key is text rather than an int. HasMaxLength repeats the 35 from the
            // column type so the model's length metadata matches the column.
            builder.Property(x => x.articuloID)
                .HasColumnName(@"articuloID")
                .HasColumnType("nvarchar(35)")
                .IsRequired()
                .HasMaxLength(35);

            // tinyint limits estado to 0 through 255 in the database.
            builder.Property(x => x.estado)
                .HasColumnName(@"estado")
                .HasColumnType("tinyint")
                .IsRequired();

            // datos is the only optional column in this table, and nvarchar(max) places no length
            // limit on it.
            builder.Property(x => x.datos)
                .HasColumnName(@"datos")
                .HasColumnType("nvarchar(max)")
                .IsRequired(false);

            // Neither relationship cascades in the database. An articulo or liccuentausuario that
            // rows here still reference cannot be deleted until those rows are removed or
            // repointed.
            builder.HasOne(a => a.articulo)
                .WithMany(b => b.licrecursos)
                .HasForeignKey(c => c.articuloID)
                .HasConstraintName("FK_licrecurso_articulo")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder.HasOne(a => a.liccuentausuario)
                .WithMany(b => b.licrecursos)
                .HasForeignKey(c => c.cuentausuarioID)
                .HasConstraintName("FK_licrecurso_liccuentausuario")
                .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
