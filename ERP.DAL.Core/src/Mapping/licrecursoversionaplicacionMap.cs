/*
 * Maps licrecursoversionaplicacion as a link table between licrecurso and licversionaplicacion.
 * Each row has its own identity id plus two required int foreign keys, one to each side. Each
 * licrecurso and each licversionaplicacion reaches its link rows through a
 * licrecursoversionaplicaciones collection, which gives a many-to-many association built from two
 * one-to-many relationships.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class licrecursoversionaplicacionMap : IEntityTypeConfiguration<licrecursoversionaplicacion>
    {
        public void Configure(EntityTypeBuilder<licrecursoversionaplicacion> builder)
        {
            builder.ToTable("licrecursoversionaplicacion", "dbo");

            builder.HasKey(x => new { x.id }).HasName("PK_licrecursoversionaplicacion").IsClustered();

            // The database assigns ids starting at 1 and rising by 1, so the first three inserts
            // get 1, 2 and 3. EF Core reads each value back after the insert.
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1);

            builder.Property(x => x.versionaplicacionID)
                .HasColumnName(@"versionaplicacionID")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.recursoID)
                .HasColumnName(@"recursoID")
                .HasColumnType("int")
                .IsRequired();

            // ClientSetNull gives neither constraint a cascade in the database. Link rows must be
            // removed before the licrecurso or licversionaplicacion they point to can be deleted.
            builder.HasOne(a => a.licrecurso)
                .WithMany(b => b.licrecursoversionaplicaciones)
                .HasForeignKey(c => c.recursoID)
                .HasConstraintName("FK_licrecursoversionaplicacion_licrecurso")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder.HasOne(a => a.licversionaplicacion)
                .WithMany(b => b.licrecursoversionaplicaciones)
                .HasForeignKey(c => c.versionaplicacionID)
                .HasConstraintName("FK_licrecursoversionaplicacion_licversionaplicacion")
                .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
