/*
 * Maps favrecurrprogramacion to its dbo table. Each row belongs to a favrecurrconfigprogramacion
 * through a required key and carries a date, a numeric(15,2) ventaproyectada and a smallint
 * estado. The relationship is declared here, which gives the configuration entity its
 * favrecurrprogramaciones collection.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class favrecurrprogramacionMap : IEntityTypeConfiguration<favrecurrprogramacion>
    {
        public void Configure(EntityTypeBuilder<favrecurrprogramacion> builder)
        {
            builder.ToTable("favrecurrprogramacion", "dbo");
            builder.HasKey(x => x.id).HasName("PK_favrecurrprogramacion").IsClustered();
                   
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1,1);
            builder.Property(x => x.favrecurrconfigprogramacionID)
                .HasColumnName(@"favrecurrconfigprogramacionID")
                .HasColumnType("int")
                .IsRequired();
            // fechaprogramacion is stored as a date only, so two entries on the same day become
            // equal in the table whatever their times were in memory.
            builder.Property(x => x.fechaprogramacion)
                .HasColumnName(@"fechaprogramacion")
                .HasColumnType("date")
                .IsRequired();
            builder.Property(x => x.ventaproyectada)
                .HasColumnName(@"ventaproyectada")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.estado)
                .HasColumnName(@"estado")
                .HasColumnType("smallint")
                .IsRequired();
            // With ClientSetNull and a required key, removing a configuration that still has
            // entries fails instead of cascading to them.
            builder.HasOne(a => a.favrecurrconfigprogramacion).WithMany(b => b.favrecurrprogramaciones).HasForeignKey(c => c.favrecurrconfigprogramacionID).HasConstraintName("FK_favrecurrprogramacion_favrecurrconfigprogramacion").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
