/*
 * Maps the itimptorete entity onto the dbo.itimptorete table for Entity Framework Core. Configure
 * sets a clustered identity key and the SQL type and nullability of each column. It also sets five
 * relationships to document, company, article, accounting and tarete rows, and each of them has no
 * database delete action.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Este clase se encarga de configurar las propiedades del modelo para una entidad
    /// </summary>
    public class itimptoreteMap : IEntityTypeConfiguration<itimptorete>
    {
        public void Configure(EntityTypeBuilder<itimptorete> builder)       
        {
			builder.ToTable("itimptorete", "dbo");
		
			// Primary Key
			builder.HasKey(x => x.id)
				.HasName("PK_itimptorete").IsClustered();
			
			// Identity seed and increment of 1 make the database give 1 to the first row and 2 to
			// the next, so new entities should leave id unset for the insert.
			builder.Property(x => x.id)
				.HasColumnName(@"id").HasColumnType("int")
				.IsRequired()
				.UseIdentityColumn(1, 1)
				.ValueGeneratedOnAdd();

			builder.Property(x => x.empresaID)
				.HasColumnName(@"empresaID").HasColumnType("int")
				.IsRequired();
			builder.Property(x => x.documentoID)
				.HasColumnName(@"documentoID").HasColumnType("int")
				.IsRequired();
			builder.Property(x => x.orden)
				.HasColumnName(@"orden").HasColumnType("int")
				.IsRequired();
			// The key is a string held to three characters, so a longer value would not fit the
			// nvarchar(3) column.
			builder.Property(x => x.tareteID)
				.HasColumnName(@"tareteID").HasColumnType("nvarchar(3)")
				.IsRequired()
				.HasMaxLength(3);
			// numeric(15,2) allows 13 digits before the point and 2 after, so the largest value is
			// 9999999999999.99; the base and percentage columns below share this range.
			builder.Property(x => x.vrimpuesto)
				.HasColumnName(@"vrimpuesto").HasColumnType("numeric(15,2)")
				.IsRequired();
			builder.Property(x => x.vrbaseimponible)
				.HasColumnName(@"vrbaseimponible").HasColumnType("numeric(15,2)")
				.IsRequired();
			builder.Property(x => x.porcevalor)
				.HasColumnName(@"porcevalor").HasColumnType("numeric(15,2)")
				.IsRequired();
			// These two keys are optional, so a row may have no article or accounting link.
			builder.Property(x => x.itartID)
				.HasColumnName(@"itartID").HasColumnType("int")
				.IsRequired(false);
			builder.Property(x => x.itcontabID)
				.HasColumnName(@"itcontabID").HasColumnType("int")
				.IsRequired(false);

			// Foreign keys
			builder.HasOne(a => a.documento).WithMany(b => b.itimptoretes).HasForeignKey(c => c.documentoID).HasConstraintName("FK_itimptorete_documento").OnDelete(DeleteBehavior.ClientSetNull);
			// ClientSetNull gives the database constraint no delete action; EF Core only clears
			// the key on tracked dependents, which fits the optional itartID and itcontabID links.
			builder.HasOne(a => a.empresa).WithMany(b => b.itimptoretes).HasForeignKey(c => c.empresaID).HasConstraintName("FK_itimptorete_empresa").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.itart).WithMany(b => b.itimptoretes).HasForeignKey(c => c.itartID).HasConstraintName("FK_itimptorete_itart").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.itcontab).WithMany(b => b.itimptoretes).HasForeignKey(c => c.itcontabID).HasConstraintName("FK_itimptorete_itcontab").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.tarete).WithMany(b => b.itimptoretes).HasForeignKey(c => c.tareteID).HasConstraintName("FK_itimptorete_tarete").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
