/*
 * Maps rutavenprogramacion onto dbo.rutavenprogramacion, with an identity key, an ordering number
 * and a datetime start and end on each row. Each row is tied to one rutavendet row through the
 * required rutavendetID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class rutavenprogramacionMap : IEntityTypeConfiguration<rutavenprogramacion>
{                   
    public void Configure(EntityTypeBuilder<rutavenprogramacion> builder)
    {
        builder.ToTable("rutavenprogramacion", "dbo");
        builder.HasKey(x => x.id).IsClustered().HasName("PK_rutavenprogramacion");

        builder.Property(x => x.id)
            .HasColumnName("id")
            .HasColumnType("int")
            .IsRequired()
            .UseIdentityColumn(1, 1);

        builder.Property(x => x.rutavendetID)
            .HasColumnName("rutavendetID")
            .HasColumnType("int")
            .IsRequired();

        builder.Property(x => x.orden)
            .HasColumnName("orden")
            .HasColumnType("int")
            .IsRequired();

        // Both ends use SQL datetime, so the time of day is kept, and a default DateTime value
        // falls outside the type's range.
        builder.Property(x => x.fechainicio)
            .HasColumnName("fechainicio")
            .HasColumnType("datetime")
            .IsRequired();

        builder.Property(x => x.fechafin)
            .HasColumnName("fechafin")
            .HasColumnType("datetime")
            .IsRequired();

        // ClientSetNull gives this constraint no cascade, so the database will not delete a
        // rutavendet row while programacion rows still point to it.
        builder.HasOne(a => a.rutavendet).WithMany(b => b.rutavenprogramaciones).HasForeignKey(c => c.rutavendetID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutavenprogramacion_rutavendet");
    }
}
