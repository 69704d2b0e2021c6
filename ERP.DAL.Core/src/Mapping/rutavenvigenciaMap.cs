/*
 * Maps rutavenvigencia onto dbo.rutavenvigencia and gives each rutaven any number of start and end
 * day ranges, each keyed by an identity id.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class rutavenvigenciaMap : IEntityTypeConfiguration<rutavenvigencia>
    {
        public void Configure(EntityTypeBuilder<rutavenvigencia> builder)
        {
            builder.ToTable("rutavenvigencia", "dbo");

            builder.HasKey(x => x.id).IsClustered().HasName("PK_rutavenvigencia");

            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn(1, 1);

            builder.Property(x => x.rutavenID)
                .HasColumnName("rutavenID")
                .HasColumnType("int")
                .IsRequired();

            // The date type stores only the calendar day, so any time of day on fechainicio or
            // fechafin is dropped when the row is saved.
            builder.Property(x => x.fechainicio)
                .HasColumnName("fechainicio")
                .HasColumnType("date")
                .IsRequired();

            builder.Property(x => x.fechafin)
                .HasColumnName("fechafin")
                .HasColumnType("date")
                .IsRequired();

            builder.HasOne(a => a.rutaven).WithMany(b => b.rutavenvigencias).HasForeignKey(c => c.rutavenID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutavenvigencia_rutaven");

            // The unique constraint covers the exact triple, so a route cannot repeat the same
            // start and end pair. Ranges that overlap, or that share only one end, are still
            // accepted.
            builder.HasIndex(x => new
            {
                x.rutavenID,
                x.fechainicio,
                x.fechafin
            }).HasName("IXU_rutavenvigencia_rutavenfechainifin").IsUnique();
        }
    }
}
