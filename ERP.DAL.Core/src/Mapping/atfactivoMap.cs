/*
 * Maps the fixed-asset entity atfactivo onto the dbo.atfactivo table, fixing each column's SQL
 * type, size and nullability. Configure is called by EF Core when the model is built; it needs no
 * call order of its own. It also wires the asset to its parent asset, asset group, location,
 * company and responsible tercero. It adds a per-company uniqueness rule on the asset code.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
namespace ERP.DAL.Core.Mapping
{
    public class atfactivoMap : IEntityTypeConfiguration<atfactivo>
    {
        public void Configure(EntityTypeBuilder<atfactivo> builder)
        {
            builder.ToTable("atfactivo", "dbo");
            // The clustered primary key on id means rows are stored physically in id order.
            builder.HasKey(x => x.id).HasName("PK_atfactivo").IsClustered(true);
            // The identity column starts at 1 and steps by 1, so the first row gets 1, the next 2,
            // and so on. ValueGeneratedOnAdd makes EF leave id out of the INSERT and read the
            // generated value back.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed: 1, increment: 1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.tipoactivo).HasColumnName("tipoactivo").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipopropiedad).HasColumnName("tipopropiedad").HasColumnType("int").IsRequired();
            builder.Property(x => x.grupoactivoID).HasColumnName("grupoactivoID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.activoprincipalID).HasColumnName("activoprincipalID").HasColumnType("bigint").IsRequired(false);
            builder.Property(x => x.inactivo).HasColumnName("inactivo").HasColumnType("bit").IsRequired();
            // numeric(12,2) holds 12 digits with 2 after the point, so the largest magnitude these
            // three amounts can hold is 9,999,999,999.99.
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.vrcostoadquisicion).HasColumnName("vrcostoadquisicion").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.vrcostounitario).HasColumnName("vrcostounitario").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.referencia).HasColumnName("referencia").HasColumnType("nvarchar(254)").IsRequired(false).HasMaxLength(254);
            builder.Property(x => x.codigobarras).HasColumnName("codigobarras").HasColumnType("nvarchar(22)").IsRequired(false).HasMaxLength(22);
            builder.Property(x => x.fabricante).HasColumnName("fabricante").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.modelo).HasColumnName("modelo").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.añomodelo).HasColumnName("añomodelo").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.numserie).HasColumnName("numserie").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.fechaadquisicion).HasColumnName("fechaadquisicion").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.ultinventariofisico).HasColumnName("ultinventariofisico").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.observacion).HasColumnName("observacion").HasColumnType("nvarchar(max)").IsRequired(false);
            // The column is text because it is the foreign key to tercero further down, so
            // tercero's key must be a compatible string type.
            builder.Property(x => x.responsableID).HasColumnName("responsableID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.ubicacionactivoID).HasColumnName("ubicacionactivoID").HasColumnType("bigint").IsRequired(false);
            builder.Property(x => x.esactivoprincipal).HasColumnName("esactivoprincipal").HasColumnType("bit").IsRequired();
            // Self-reference: a nullable activoprincipalID links a component asset to its main
            // asset, and atfactivos on the parent lists its components. With ClientSetNull the
            // database constraint does not cascade. Deleting a parent nulls the key only on
            // children EF is tracking; untracked children still point at it, and the database
            // refuses the delete.
            builder.HasOne(a => a.atfactivopadre)
            .WithMany(b => b.atfactivos)
            .HasForeignKey(c => c.activoprincipalID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfactivo_atfactivoprincipal");
            // grupoactivoID is required, so every asset must belong to an existing group.
            builder.HasOne(a => a.atfgrupoactivo)
            .WithMany(b => b.atfactivos)
            .HasForeignKey(c => c.grupoactivoID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfactivo_grupoactivo");
            builder.HasOne(a => a.atfubicacionactivo)
            .WithMany(b => b.atfactivos)
            .HasForeignKey(c => c.ubicacionactivoID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfactivo_atfubicacionactivo");
            builder.HasOne(a => a.empresa)
            .WithMany(b => b.atfactivos)
            .HasForeignKey(c => c.empresaID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfactivo_empresa");
            // responsableID is optional; null means no responsible tercero is assigned.
            builder.HasOne(a => a.tercero)
            .WithMany(b => b.atfactivos)
            .HasForeignKey(c => c.responsableID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfactivo_terresponsable");
            // The pair (codigo, empresaID) must be unique. For example, code "A1" may exist once
            // in company 1 and again in company 2, but not twice in company 1.
            builder.HasIndex(x => new { x.codigo, x.empresaID }).IsUnique().HasName("IX_atfactivo_codigo").IsUnique();
        }
    }
}
