/*
 * Describes to Entity Framework Core how periocidadesnomina rows are stored in the th schema. It
 * sets column types and nullability, an identity primary key, three required links to empresa,
 * nomina and periocidadnomina, and a five-column unique index. Each link names the collection on
 * the parent side, so those parents can navigate back to these rows.
 */
using ERP.Entities.Mobile;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    // periocidadesnomina
    public class periocidadesnominaMap : IEntityTypeConfiguration<periocidadesnomina>
    {
        public void Configure(EntityTypeBuilder<periocidadesnomina> builder)
        {
            // Table & Column Mappings
            builder.ToTable("periocidadesnomina", "th");
            // id is filled by the database identity column on insert, so new entities leave it at
            // its default and get the value back after saving.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.nominaID).HasColumnName("nominaID").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3);
            builder.Property(x => x.periocidadnominaID).HasColumnName("periocidadnominaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.fechaini).HasColumnName("fechaini").HasColumnType("date").IsRequired();
            // fechafin is the only optional column in this table, so a row with no end date stores
            // NULL.
            builder.Property(x => x.fechafin).HasColumnName("fechafin").HasColumnType("date").IsRequired(false);
            // Primary Key
            builder.HasKey(x => x.id)
            .HasName("PK_periodicidadesnomina").IsClustered();

            // Relationships
            builder.HasOne(a => a.empresa)
            .WithMany(b => b.periocidadesnominas)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_periodicidadesnomina_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);
            // All three links use ClientSetNull, so the database constraints are created without a
            // cascade action on delete.
            builder.HasOne(a => a.nomina)
            .WithMany(b => b.periocidadesnominas)
            .HasForeignKey(c => c.nominaID)
            .HasConstraintName("FK_periodicidadesnomina_nomina")
            .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.periocidadnomina)
            .WithMany(b => b.periocidadesnominas)
            .HasForeignKey(c => c.periocidadnominaID)
            .HasConstraintName("FK_periodicidadesnomina_periocidadnomina")
            .OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes
            var index = builder.HasIndex(x => new { x.periocidadnominaID, x.nominaID, x.fechaini, x.fechafin, x.empresaID })
            .HasName("IX_periodicidadesnomina");
            // SQL Server treats NULLs as equal in a unique index, so two rows with the same
            // company, payroll, frequency and start date clash even when both fechafin values are
            // NULL.
            index.IsUnique();
        }
    }
}
