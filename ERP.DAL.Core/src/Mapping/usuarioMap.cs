/*
 * Maps the usuario entity to the dbo.usuario SQL Server table through the EF Core fluent API.
 * Configure sets the identity key and each column's type, length and nullability. It also marks
 * two name columns as filled by the database, links the entity to empresa, tercero and usupadre,
 * and adds a unique index. No queries run here; the settings only shape the model that EF Core
 * uses.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping;

public class usuarioMap : IEntityTypeConfiguration<usuario>
{
    public void Configure(EntityTypeBuilder<usuario> builder)
    {
        builder.ToTable("usuario", "dbo");
        builder.HasKey(x => x.id).HasName("PK_usuario").IsClustered(true);
        // The database assigns ids as 1, 2, 3 and so on. A new entity should keep id at 0 so that
        // EF leaves it out of the INSERT and reads the generated value back.
        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        builder.Property(x => x.escliente).HasColumnName(@"escliente").HasColumnType("bit").IsRequired();
        builder.Property(x => x.nombre1).HasColumnName(@"nombre1").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
        builder.Property(x => x.nombre2).HasColumnName(@"nombre2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
        builder.Property(x => x.apellido1).HasColumnName(@"apellido1").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
        builder.Property(x => x.apellido2).HasColumnName(@"apellido2").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
        builder.Property(x => x.email).HasColumnName(@"email").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
        builder.Property(x => x.inactivo).HasColumnName(@"inactivo").HasColumnType("bit").IsRequired();
        builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
        builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(30)").IsRequired().HasMaxLength(30);
        // Fixed-length, non-Unicode char(1). IsUnicode(false) stops EF from sending nvarchar
        // parameters for this single-character code.
        builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("char(1)").IsRequired().IsUnicode(false).HasMaxLength(1).IsFixedLength();
        builder.Property(x => x.pw).HasColumnName(@"pw").HasColumnType("nvarchar(64)").IsRequired(false).HasMaxLength(64);
        builder.Property(x => x.usupadreID).HasColumnName(@"usupadreID").HasColumnType("int").IsRequired(false);
        // EF never writes nombrecompleto or nombrecorto on insert or update. It rereads both after
        // SaveChanges, so any value set in code is replaced by what the database holds.
        builder.Property(x => x.nombrecompleto).HasColumnName(@"nombrecompleto").HasColumnType("nvarchar(113)").IsRequired(false).HasMaxLength(113).ValueGeneratedOnAddOrUpdate();
        builder.Property(x => x.nombrecorto).HasColumnName(@"nombrecorto").HasColumnType("nvarchar(41)").IsRequired(false).HasMaxLength(41).ValueGeneratedOnAddOrUpdate();
        builder.Property(x => x.deshabilitado).HasColumnName(@"deshabilitado").HasColumnType("bit").IsRequired();
        builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
        builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
        builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
        builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);
        builder.Property(x => x.terceroID).HasColumnName(@"terceroID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
        builder.Property(x => x.debecambiarclave).HasColumnName(@"debecambiarclave").HasColumnType("bit").IsRequired();
        // With ClientSetNull the database does not cascade. EF only nulls the key on tracked
        // dependents, and empresaID is required, so deleting an empresa that still has usuarios
        // fails. The nullable terceroID and usupadreID are cleared instead.
        builder.HasOne(a => a.empresa).WithMany(b => b.usuarios).HasForeignKey(c => c.empresaID).HasConstraintName("FK_usuario_empresa").OnDelete(DeleteBehavior.ClientSetNull);
        builder.HasOne(a => a.tercero).WithMany(b => b.usuarios).HasForeignKey(c => c.terceroID).HasConstraintName("FK_usuario_terceroID").OnDelete(DeleteBehavior.ClientSetNull);
        builder.HasOne(a => a.usupadre).WithMany(b => b.usuarios).HasForeignKey(c => c.usupadreID).HasConstraintName("FK_usuario_usupadre").OnDelete(DeleteBehavior.ClientSetNull);
        // A nombre such as "ana" may exist once in empresa 1 and once in empresa 2. A second "ana"
        // in empresa 1 is rejected by the database on save.
        builder.HasIndex(x => new { x.empresaID, x.nombre }).HasName("IX_usuario").IsUnique();
    }
}
