#nullable enable
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping;

/// <summary>
/// Maps customer contacts to crm.contacto. Each contact is tied to one tercero and to the
/// crmentidad that shares its id.
/// </summary>
public class contactoMap : IEntityTypeConfiguration<contacto>
{
    /// <summary>
    /// nombrecompleto is produced by the database on insert and update. EF does not send a value
    /// for it and reads the stored value back after saving.
    /// </summary>
    public void Configure(EntityTypeBuilder<contacto> builder)
    {
        // Primary Key
        builder.ToTable("contacto", "crm");
        // id is never generated. It is also the foreign key to crmentidad, so a new contact must
        // reuse the id of an existing crmentidad.
        builder.HasKey(x => x.id).HasName("PK_contacto").IsClustered();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedNever();

        // Dbf mapping  Required: N  AllowNull: N  Size: 20  Cpdbtype: C
        builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 15  Cpdbtype: C
        builder.Property(x => x.saludo).HasColumnName("saludo").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);

        // Dbf mapping  Required: N  AllowNull: N  Size: 20  Cpdbtype: C
        builder.Property(x => x.nombre1).HasColumnName("nombre1").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 20  Cpdbtype: C
        builder.Property(x => x.nombre2).HasColumnName("nombre2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 20  Cpdbtype: C
        builder.Property(x => x.apellido1).HasColumnName("apellido1").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 20  Cpdbtype: C
        builder.Property(x => x.apellido2).HasColumnName("apellido2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 83  Cpdbtype: C ReadOnly: Y
        builder.Property(x => x.nombrecompleto).HasColumnName("nombrecompleto").HasColumnType("nvarchar(83)").IsRequired(false).HasMaxLength(83).ValueGeneratedOnAddOrUpdate();

        // Dbf mapping  Required: N  AllowNull: Y  Size: 30  Cpdbtype: C
        builder.Property(x => x.telefono).HasColumnName("telefono").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 22  Cpdbtype: C
        builder.Property(x => x.movil).HasColumnName("movil").HasColumnType("nvarchar(22)").IsRequired(false).HasMaxLength(22);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 50  Cpdbtype: C
        builder.Property(x => x.email).HasColumnName("email").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 60  Cpdbtype: C
        builder.Property(x => x.direccion).HasColumnName("direccion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 8  Cpdbtype: C
        builder.Property(x => x.ciudadID).HasColumnName("ciudadID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.recibefacturaelectronica).HasColumnName("recibefacturaelectronica").HasColumnType("bit").IsRequired();


        // Foreign keys
        builder.HasOne(a => a.ciudad).WithMany(b => b.contactos).HasForeignKey(c => c.ciudadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_contacto_ciudad");
        // This one-to-one relationship shares the primary key, so no two contacts can point to the
        // same crmentidad. The constraint has no cascade, so a crmentidad that still has a contact
        // cannot be deleted.
        builder.HasOne(a => a.crmentidad).WithOne(b => b.contacto).HasForeignKey<contacto>(c => c.id).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_contacto_crmentidad");
        // terceroID is required, so a tercero with contacts cannot be deleted while they remain.
        // ciudadID is optional and is set to null on loaded contacts when their tracked ciudad is
        // deleted.
        builder.HasOne(a => a.tercero).WithMany(b => b.contactos).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_contacto_tercero");
    }
}
