/*
 * Maps the resulcomi entity onto the dbo.resulcomi table for EF Core. It sets each column's name,
 * SQL type, length and nullability, plus an identity key and links to empresa and to a tercero.
 * Configure runs when this configuration is applied to the model builder, and what it declares
 * shapes generated migrations and the parameter types EF uses for queries and saves. Each row
 * pairs a required date span, tercero, rule name and commission value with optional sales, goal,
 * receivable and percentage figures.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
    public class resulcomiMap : IEntityTypeConfiguration<resulcomi>
    {
        public void Configure(EntityTypeBuilder<resulcomi> builder)
        {
            builder.ToTable("resulcomi", "dbo");
            //* Poner PK
            builder.HasKey(x => x.id).HasName("PK_resucomi").IsClustered();

            // The column is an IDENTITY, so SQL Server assigns id on insert and EF reads it back
            // into the entity after SaveChanges; callers leave id at its default.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn()
                .ValueGeneratedOnAdd();

            builder.Property(x => x.fechaini)
                .HasColumnName("fechaini")
                .HasColumnType("date")
                .IsRequired();

            builder.
                Property(x => x.fechafin)
                .HasColumnName("fechafin")
                .HasColumnType("date")
                .IsRequired();

            builder.Property(x => x.terceroID)
                .HasColumnName("terceroID")
                .HasColumnType("nvarchar(20)")
                .HasMaxLength(20)
                .IsRequired();


            builder
                .Property(x => x.nombreregla)
                .HasColumnName("nombreregla")
                .HasColumnType("nvarchar(100)")
                .HasMaxLength(100)
                .IsRequired();

            // numeric(15,2) keeps 13 digits before the point and 2 after, so the largest value it
            // can hold is 9999999999999.99.
            builder.Property(x => x.vrcomision)
                .HasColumnName("vrcomision")
                .HasColumnType("numeric(15,2)")
                .IsRequired();



            // The percentage columns use numeric(7,2), at most 99999.99, so 12.5 is stored as
            // 12.50. These optional columns map to nullable values, so a missing figure is stored
            // as NULL, not as zero.
            builder.Property(x => x.porcecomi)
                .IsRequired(false)
                .HasColumnName("porcecomi")
                .HasColumnType("numeric(7,2)");

            builder.Property(x => x.vrventas)
                .IsRequired(false)
                .HasColumnName("vrventas")
                .HasColumnType("numeric(15,2)");

            builder.Property(x => x.vrmetaventa)
                .IsRequired(false)
                .HasColumnName("vrmetaventa")
                .HasColumnType("numeric(15,2)");

            builder.Property(x => x.vrcxc)
                .IsRequired(false)
                .HasColumnName("vrcxc")
                .HasColumnType("numeric(15,2)");

            builder.Property(x => x.vrrecaudo)
                .IsRequired(false)
                .HasColumnName("vrrecaudo")
                .HasColumnType("numeric(15,2)");

            builder.Property(x => x.vrmetaventasglobal)
                .IsRequired(false)
                .HasColumnName("vrmetaventasglobal")
                .HasColumnType("numeric(15,2)");

            builder.Property(x => x.vrventasglobales)
                .IsRequired(false)
                .HasColumnName("vrventasglobales")
                .HasColumnType("numeric(15,2)");

            builder.Property(x => x.porceutilglobal)
                .IsRequired(false)
                .HasColumnName("porceutilglobal")
                .HasColumnType("numeric(7,2)");

            builder.Property(x => x.porcerentaglobal)
                .IsRequired(false)
                .HasColumnName("porcerentaglobal")
                .HasColumnType("numeric(7,2)");

            builder.Property(x => x.porceutilidad)
                .IsRequired(false)
                .HasColumnName("porceutilidad")
                .HasColumnType("numeric(7,2)");

            builder.Property(x => x.porcerenta)
                .IsRequired(false)
                .HasColumnName("porcerenta")
                .HasColumnType("numeric(7,2)");


            // tipocomision is a required one-character code. HasMaxLength(1) gives EF's model the
            // same limit that the nvarchar(1) column type enforces.
            builder.Property(x => x.tipocomision)
                .IsRequired()
                .HasMaxLength(1)
                .HasColumnName("tipocomision")
                .HasColumnType("nvarchar(1)");

            builder.Property(x => x.lineas)
				.HasMaxLength(100)
                .IsRequired(false)
                .HasColumnName("lineas")
                .HasColumnType("nvarchar(100)");

            // tervendID is nullable, so a row may have no linked tercero. It is the foreign key
            // behind the tercero navigation below, while the required terceroID column takes part
            // in no relationship in this mapping.
            builder.Property(x => x.tervendID)
				.HasMaxLength(20)
                .IsRequired(false)
                .HasColumnName("tervendID")
                .HasColumnType("nvarchar(20)");


            builder.Property(x => x.empresaID)
				
                .IsRequired()
                .HasColumnName("empresaID")
                .HasColumnType("int");
                

            
            
            // With ClientSetNull the database constraint gets no cascade, and EF clears the
            // foreign key only on dependents it is tracking when the principal is deleted.
            // empresaID is a non-nullable int, so every row names a company.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.resulcomis)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_resulcomi_empresa");

            // For this link, deleting a tracked tercero sets tervendID to null on tracked
            // resulcomi rows when the save runs, so those rows stay in place without a tercero.
            builder.HasOne(a => a.tercero)
                .WithMany(b => b.resulcomis)
                .HasForeignKey(c => c.tervendID)
                .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_resulcomi_tercerovend");
        }
    }
}
