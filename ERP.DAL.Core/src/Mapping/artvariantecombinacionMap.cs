/*
 * Configures how Entity Framework Core maps the artvariantecombinacion entity onto the
 * dbo.artvariantecombinacion table. Each row links a base article to one attribute and one value
 * within a company. Configure is called by EF Core while the model is built and declares the
 * columns, four foreign keys and a unique index over them.
 */
namespace ERP.DAL.Core.Mapping
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;

    public class artvariantecombinacionMap : IEntityTypeConfiguration<artvariantecombinacion>
    {
        public void Configure(EntityTypeBuilder<artvariantecombinacion> builder)
        {
            builder.ToTable("artvariantecombinacion", "dbo");
            // The clustered primary key id is an int identity that starts at 1 and grows by 1, so
            // the database, not the caller, assigns it on insert.
            builder.HasKey(x => x.id).HasName("PK_artvariantecombinacion").IsClustered();

            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // This key is bigint while the other three foreign keys are int, so its type has to
            // match the key of the base article table.
            builder.Property(x => x.articulobasevarianteID).HasColumnName(@"articulobasevarianteID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.atributoID).HasColumnName(@"atributoID").HasColumnType("int").IsRequired();
            builder.Property(x => x.valorID).HasColumnName(@"valorID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo_externo).HasColumnName(@"codigo_externo").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);

            builder.HasOne(a => a.artatributo).WithMany(b => b.artvariantecombinaciones).HasForeignKey(c => c.atributoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvariantecombinacion_artatributo");
            // No OnDelete is given here, unlike the other three relationships, so EF Core's
            // convention decides what happens to combinations when their base article is deleted.
            builder.HasOne(a => a.articulobase).WithMany(b => b.artvariantecombinaciones).HasForeignKey(c => c.articulobasevarianteID).HasConstraintName("FK_artvariantecombinacion_articulobase");
            // With ClientSetNull, EF clears the key only on tracked dependents and the database
            // constraint itself takes no delete action.
            builder.HasOne(a => a.artvalor).WithMany(b => b.artvariantecombinaciones).HasForeignKey(c => c.valorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvariantecombinacion_artvalor");
            builder.HasOne(a => a.empresa).WithMany(b => b.artvariantecombinaciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvariantecombinacion_empresa");

            // A base article can hold a given attribute and value pair only once per company, so
            // inserting the same four IDs twice fails at the database.
            builder.HasIndex(x => new { x.articulobasevarianteID, x.atributoID, x.valorID, x.empresaID }).IsUnique().HasName("IXU_artvariantecombinacion");
        }
    }
}
