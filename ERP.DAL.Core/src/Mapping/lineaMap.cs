/*
 * Maps the linea entity to dbo.linea for Entity Framework Core. The key is a short string codigo
 * supplied by the application, alongside a required name, a row-version concurrency token,
 * nullable audit columns and a required empresaID. The foreign key ties each linea to one empresa
 * through that entity's lineas collection, and the constraint does not cascade deletes.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class lineaMap : IEntityTypeConfiguration<linea>
    {
        /// <summary>
        /// codigo is marked ValueGeneratedNever below, so each new linea must carry its codigo (at
        /// most 7 characters) before SaveChanges; reusing an existing codigo violates PK_linea.
        /// </summary>
        public void Configure(EntityTypeBuilder<linea> builder) 
        {
            builder.ToTable("linea", "dbo");

            // Primary Key
            builder.HasKey(x => x.codigo).HasName("PK_linea")
                   .IsClustered();

            // Properties
            builder.Property(x => x.codigo)
                .IsRequired()
                .HasColumnName(@"codigo")
                .HasColumnType("nvarchar(7)")
                .HasMaxLength(7)
                .ValueGeneratedNever();           

            builder.Property(x => x.nombre)
                .IsRequired()
                .HasColumnName(@"nombre")
                .HasColumnType("nvarchar(50)")
                .HasMaxLength(50);           

            // The row version lets EF Core detect concurrent edits: an update or delete whose
            // stored versionfila no longer matches affects no row and raises
            // DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila)
                .IsRequired()
                .HasColumnName(@"versionfila")
                .HasColumnType("timestamp(8)")
                .IsFixedLength(true)
                .HasMaxLength(8)
                .IsRowVersion();

            builder.Property(x => x.creadopor)
                .IsRequired(false)
                .HasColumnName(@"creadopor")
                .HasColumnType("nvarchar(25)")
                .HasMaxLength(25);           

            builder.Property(x => x.fcreo)
                .IsRequired(false)
                .HasColumnName(@"fcreo")
                .HasColumnType("datetime");           

            builder.Property(x => x.modifipor)
                .IsRequired(false)
                .HasColumnName(@"modifipor")
                .HasColumnType("nvarchar(25)")
                .HasMaxLength(25);           

            builder.Property(x => x.fupdate)
                .IsRequired(false)
                .HasColumnName(@"fupdate")
                .HasColumnType("datetime");           

            // empresaID is required, so every linea must reference an existing empresa. Because of
            // NoAction, that empresa cannot be deleted in the database while linea rows still
            // point at it.
            builder.Property(x => x.empresaID)
                .IsRequired()
                .HasColumnName(@"empresaID")
                .HasColumnType("int");           

            
            // Foreign keys
            builder.HasOne<empresa>(a => a.empresa)
				.WithMany(b => b.lineas)
				.HasForeignKey(c => c.empresaID)
				.OnDelete(DeleteBehavior.NoAction)
				.HasConstraintName("FK_linea_empresa");

        }
    }
}
