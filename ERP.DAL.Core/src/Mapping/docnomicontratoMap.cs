/*
 * Maps the docnomicontrato entity to the docnomicontrato table in the th schema for Entity
 * Framework Core, setting its key, column types, nullability, three foreign-key relationships and
 * a unique composite index.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class docnomicontratoMap : IEntityTypeConfiguration<docnomicontrato>
	{
		public void Configure(EntityTypeBuilder<docnomicontrato> builder)
		{
			builder.ToTable("docnomicontrato", "th");
			builder.HasKey(x => x.id).HasName("PK_Docnomicontrato_id").IsClustered();
			// The database fills id as an identity starting at 1 and stepping by 1, so new
			// entities should leave it unset.
			builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").UseIdentityColumn(1, 1).ValueGeneratedOnAdd().IsRequired();
			builder.Property(x => x.documentID).HasColumnName(@"documentID").HasColumnType("int").IsRequired();
			builder.Property(x => x.contratoID).HasColumnName(@"contratoID").HasColumnType("int").IsRequired();
			// The only optional foreign key, so a row may exist without a related
			// docnomicontratorela.
			builder.Property(x => x.docnomicontratorelaID).HasColumnName(@"docnomicontratorelaID").HasColumnType("int").IsRequired(false);
			builder.Property(x => x.cune).HasColumnName(@"cune").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
			builder.Property(x => x.estadone).HasColumnName(@"estadone").HasColumnType("int").IsRequired();
			builder.Property(x => x.fechavalidacionne).HasColumnName(@"fechavalidacionne").HasColumnType("datetime").IsRequired(false);
			// ClientSetNull gives the database constraint no cascade, so deleting a parent still
			// referenced by rows fails unless those rows are changed first; the same holds for the
			// next two relationships.
			builder.HasOne(a => a.contrato).WithMany(b => b.docnomicontratos).HasForeignKey(c => c.contratoID).HasConstraintName("FK_Docnomicontrato_contratoID").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.docnomicontratorela).WithMany(b => b.docnomicontratos).HasForeignKey(c => c.docnomicontratorelaID).HasConstraintName("FK_Docnomicontrato_docnomicontratorelaID").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.documento).WithMany(b => b.docnomicontratos).HasForeignKey(c => c.documentID).HasConstraintName("FK_Docnomicontrato_documentID").OnDelete(DeleteBehavior.ClientSetNull);
			// A document and contrato pair may repeat only with a different docnomicontratorelaID;
			// inserting (5, 2, 9) twice is rejected.
			builder.HasIndex(x => new { x.documentID, x.docnomicontratorelaID, x.contratoID }).IsUnique().HasName("IX_docnomicontrato_docum_contrato");
		}
	}
}
