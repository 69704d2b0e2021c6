/*
 * Maps actividad to crm.actividad with required type, date, subject, state, priority and flag
 * columns, and optional times, end date, durations, place, tags and contact. Its key id is also
 * its foreign key to crmentidad, so each actividad shares its identity with one crmentidad.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class actividadMap : IEntityTypeConfiguration<actividad>
    {
        public void Configure(EntityTypeBuilder<actividad> builder)
        {
            // Table info
            builder.ToTable("actividad", "crm");

            // Primary Key
            builder.HasKey(x => x.id)
                .IsClustered().HasName("PK_actividad");

            // Properties
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.tipoactivi).HasColumnName("tipoactivi").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired();
            // Start and end are each split into a date column and a time column; the end date and
            // both times may be null.
            builder.Property(x => x.hora).HasColumnName("hora").HasColumnType("time").IsRequired(false);
            builder.Property(x => x.fechafinal).HasColumnName("fechafinal").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.horafinal).HasColumnName("horafinal").HasColumnType("time").IsRequired(false);
            builder.Property(x => x.asunto).HasColumnName("asunto").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.notificarporemail).HasColumnName("notificarporemail").HasColumnType("bit").IsRequired();
            // The duration is stored as two nullable ints, hours and minutes, apart from the start
            // and end values; nothing here ties them together.
            builder.Property(x => x.durahoras).HasColumnName("durahoras").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.duraminutos).HasColumnName("duraminutos").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.estado).HasColumnName("estado").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.prioridad).HasColumnName("prioridad").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.lugar).HasColumnName("lugar").HasColumnType("nvarchar(150)").IsRequired(false).HasMaxLength(150);
            builder.Property(x => x.publico).HasColumnName("publico").HasColumnType("bit").IsRequired();
            builder.Property(x => x.tagdefc).HasColumnName("tagdefc").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
            builder.Property(x => x.tagdefp).HasColumnName("tagdefp").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
            builder.Property(x => x.contacto).HasColumnName("contacto").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);

            // This is a shared-key one-to-one: id is both primary and foreign key, so an actividad
            // can be inserted only with the id of an existing crmentidad, which is why id is never
            // generated. No OnDelete is set, so EF Core's default for a required relationship
            // applies.
            builder.HasOne(a => a.crmentidad).WithOne(b => b.actividad)
                .HasForeignKey<actividad>(c => c.id)
                .HasConstraintName("FK_actividad_crmentidad");
        }
    }
}
