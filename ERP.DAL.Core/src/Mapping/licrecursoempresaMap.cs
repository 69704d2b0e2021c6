/*
 * Maps licrecursoempresa as a one-to-one extension of licrecurso: both tables share the same
 * primary key value. The row holds two optional connection strings, an optional service URI, an
 * optional description and a required license serial. The serial must be unique across all rows.
 * Each optional text column has a max length equal to its nvarchar size.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class licrecursoempresaMap : IEntityTypeConfiguration<licrecursoempresa>
    {
        public void Configure(EntityTypeBuilder<licrecursoempresa> builder)
        {
            builder.ToTable("licrecursoempresa", "dbo");

            builder.HasKey(x => new { x.id }).HasName("PK_licrecursoempresa").IsClustered();

            // ValueGeneratedNever is used because this id is also the foreign key to licrecurso.
            // The caller must set it to an existing licrecurso id before inserting; for example,
            // licrecurso 42 gets licrecursoempresa 42.
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedNever();

            // cadenaconexiondb and cadenaconexionadmindb are both nullable and capped at 2000
            // characters.
            builder.Property(x => x.cadenaconexiondb)
                .HasColumnName(@"cadenaconexiondb")
                .HasColumnType("nvarchar(2000)")
                .IsRequired(false)
                .HasMaxLength(2000);

            builder.Property(x => x.cadenaconexionadmindb)
                .HasColumnName(@"cadenaconexionadmindb")
                .HasColumnType("nvarchar(2000)")
                .IsRequired(false)
                .HasMaxLength(2000);

            builder.Property(x => x.uriservicioventas)
                .HasColumnName(@"uriservicioventas")
                .HasColumnType("nvarchar(1000)")
                .IsRequired(false)
                .HasMaxLength(1000);

            builder.Property(x => x.descripcion)
                .HasColumnName(@"descripcion")
                .HasColumnType("nvarchar(50)")
                .IsRequired(false)
                .HasMaxLength(50);

            builder.Property(x => x.seriallicencia)
                .HasColumnName(@"seriallicencia")
                .HasColumnType("nvarchar(6)")
                .IsRequired()
                .HasMaxLength(6);

            // The generic HasForeignKey makes licrecursoempresa the dependent side. In a
            // one-to-one relationship EF Core needs this to know which table's key also serves as
            // the foreign key column.
            builder.HasOne(a => a.licrecurso)
                .WithOne(b => b.licrecursoempresa)
                .HasForeignKey<licrecursoempresa>(c => c.id)
                .HasConstraintName("FK_licrecursoempresa_licrecurso")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // The serial holds at most six characters, and no two licrecursoempresa rows may share
            // one.
            builder.HasIndex(x => x.seriallicencia).HasName("IXU_licrecursoempresa_serial").IsUnique();
        }
    }
}
