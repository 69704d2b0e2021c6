/*
 * Maps the reglapuntos entity onto table dbo.reglapuntos for EF Core, setting each column's SQL
 * type, nullability and length, the identity key, and seven many-to-one links to articulo,
 * empresa, grupo, grupoter, linea, marca and planfideliza. EF Core calls Configure once while
 * building the model, and the constraint names given here are the names the model expects in the
 * database.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class reglapuntosMap : IEntityTypeConfiguration<reglapuntos>
{
    public void Configure(EntityTypeBuilder<reglapuntos> builder)
    {
        builder.ToTable("reglapuntos", "dbo");
        // The key is the clustered index, so rows are physically ordered by id.
        builder.HasKey(x => x.id).HasName("PK_reglapuntos").IsClustered();

        // SQL Server assigns id on insert, so a new entity has no real id until SaveChanges runs.
        builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
        builder.Property(x => x.vigente).HasColumnName("vigente").HasColumnType("bit").IsRequired();
        // Scale 0 means the column keeps no fractional part.
        builder.Property(x => x.vrmonto).HasColumnName("vrmonto").HasColumnType("numeric(12,0)").IsRequired();
        builder.Property(x => x.puntos).HasColumnName("puntos").HasColumnType("int").IsRequired();
        // The only required string key; it must fit in two characters.
        builder.Property(x => x.planfidelizaID).HasColumnName("planfidelizaID").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2);
        // Both date bounds are nullable, so either can be left unset.
        builder.Property(x => x.fechadesde).HasColumnName("fechadesde").HasColumnType("datetime").IsRequired(false);
        builder.Property(x => x.fechahasta).HasColumnName("fechahasta").HasColumnType("datetime").IsRequired(false);
        // These five keys are nullable, which makes their relationships below optional.
        builder.Property(x => x.lineaID).HasColumnName("lineaID").HasColumnType("nvarchar(7)").IsRequired(false).HasMaxLength(7);
        builder.Property(x => x.grupoID).HasColumnName("grupoID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
        builder.Property(x => x.marcaID).HasColumnName("marcaID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
        builder.Property(x => x.grupoterID).HasColumnName("grupoterID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
        builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
        builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

        // ClientSetNull nulls the key only on dependents EF has loaded when a principal is
        // deleted; the database itself does not cascade.
        builder.HasOne(a => a.articulo).WithMany(b => b.reglapuntos).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reglapuntos_articulo");
        // empresaID is a non-nullable int, so every row must reference an empresa.
        builder.HasOne(a => a.empresa).WithMany(b => b.reglapuntos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reglapuntos_empresa");
        builder.HasOne(a => a.grupo).WithMany(b => b.reglapuntos).HasForeignKey(c => c.grupoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reglapuntos_grupo");
        builder.HasOne(a => a.grupoter).WithMany(b => b.reglapuntos).HasForeignKey(c => c.grupoterID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reglapuntos_grupoter");
        builder.HasOne(a => a.linea).WithMany(b => b.reglapuntos).HasForeignKey(c => c.lineaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reglapuntos_linea");
        builder.HasOne(a => a.marca).WithMany(b => b.reglapuntos).HasForeignKey(c => c.marcaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reglapuntos_marca");
        builder.HasOne(a => a.planfideliza).WithMany(b => b.reglapuntos).HasForeignKey(c => c.planfidelizaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reglapuntos_planfideliza");
    }
}
