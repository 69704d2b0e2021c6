/*
 * Maps the arthistocompra entity onto dbo.arthistocompra for Entity Framework Core. Each row has
 * an int identity key, a required empresaID and articuloID, a required fechadesde–fechahasta date
 * pair, an optional proveedorID and terceroID, and a set of required numeric quantity and value
 * columns. Three relationships tie rows to articulo, empresa and tercero without cascading
 * deletes. Single-column indexes and one unique six-column index cover lookups and prevent
 * duplicate rows.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class arthistocompraMap : IEntityTypeConfiguration<arthistocompra>
		{
	
			public void Configure(EntityTypeBuilder<arthistocompra> builder)
		{
			// Table & Column Mappings
			builder.ToTable("arthistocompra", "dbo");

					//PK
			builder.HasKey(x => x.id)
			  .HasName("PK_arthistocompra")
			  .IsClustered();

			// This identity is int, unlike the bigint keys of the other tables mapped here, so it
			// tops out at 2,147,483,647; it uses seed 1 and step 1.
			builder.Property(x => x.id)
			  .HasColumnName("id")
			  .HasColumnType("int")
			  .IsRequired()
			  .ValueGeneratedOnAdd()
			  .UseIdentityColumn(1L, 1);
			builder.Property(x => x.empresaID)
			  .HasColumnName("empresaID")
			  .HasColumnType("int")
			  .IsRequired();
			// articuloID is a required string of up to 35 characters. It is the foreign key to
			// articulo and is indexed on its own as well as within the unique index.
			builder.Property(x => x.articuloID)
			  .HasColumnName("articuloID")
			  .HasColumnType("nvarchar(35)")
			  .IsRequired()
				.HasMaxLength(35);
			// Both dates are date columns with no time part, and both are required, so every row
			// carries a complete period.
			builder.Property(x => x.fechadesde)
			  .HasColumnName("fechadesde")
			  .HasColumnType("date")
			  .IsRequired();
			builder.Property(x => x.fechahasta)
			  .HasColumnName("fechahasta")
			  .HasColumnType("date")
			  .IsRequired();
			// proveedorID is nullable and is the column behind the tercero relationship below, so
			// a row with a null proveedorID has no tercero.
			builder.Property(x => x.proveedorID)
			  .HasColumnName("proveedorID")
			  .HasColumnType("nvarchar(20)")
			  .IsRequired(false)
				.HasMaxLength(20);
			// terceroID is nullable and is only indexed; no relationship in this configuration
			// uses it.
			builder.Property(x => x.terceroID)
			  .HasColumnName("terceroID")
			  .HasColumnType("nvarchar(20)")
			  .IsRequired(false)
				.HasMaxLength(20);
			// cantidad and the ico columns use numeric(15,4), which allows 11 digits before the
			// point and 4 after; for example, cantidad 2.5 is stored as 2.5000.
			builder.Property(x => x.cantidad)
			  .HasColumnName("cantidad")
			  .HasColumnType("numeric(15,4)")
			  .IsRequired();
			// The remaining value columns use numeric(15,2), which allows 13 integer digits and 2
			// decimals, so a value such as 10.005 cannot be held exactly.
			builder.Property(x => x.vrcostototalneto)
			  .HasColumnName("vrcostototalneto")
			  .HasColumnType("numeric(15,2)")
			  .IsRequired();
			builder.Property(x => x.vrcostounitneto)
			  .HasColumnName("vrcostounitneto")
			  .HasColumnType("numeric(15,2)")
			  .IsRequired();
			builder.Property(x => x.vrcostototal)
			  .HasColumnName("vrcostototal")
			  .HasColumnType("numeric(15,2)")
			  .IsRequired();
			builder.Property(x => x.vrcostounit)
			  .HasColumnName("vrcostounit")
			  .HasColumnType("numeric(15,2)")
			  .IsRequired();
			builder.Property(x => x.vrotroscostotal)
			  .HasColumnName("vrotroscostotal")
			  .HasColumnType("numeric(15,2)")
			  .IsRequired();
			builder.Property(x => x.vrotrocostounit)
			  .HasColumnName("vrotrocostounit")
			  .HasColumnType("numeric(15,2)")
			  .IsRequired();
			builder.Property(x => x.vricototal)
			  .HasColumnName("vricototal")
			  .HasColumnType("numeric(15,4)")
			  .IsRequired();
			builder.Property(x => x.vricounit)
			  .HasColumnName("vricounit")
			  .HasColumnType("numeric(15,4)")
			  .IsRequired();
			builder.Property(x => x.vrdtototal)
			  .HasColumnName("vrdtototal")
			  .HasColumnType("numeric(15,2)")
			  .IsRequired();
			builder.Property(x => x.vrdtounit)
			  .HasColumnName("vrdtounit")
			  .HasColumnType("numeric(15,2)")
			  .IsRequired();
					// Foreign Keys
			builder.HasOne(a => a.articulo)
			   .WithMany(b => b.arthistocompras)
			   .HasForeignKey(c => c.articuloID)
			   .HasConstraintName("FK_arthistocompra_articulo")
			   .OnDelete(DeleteBehavior.NoAction);

			// All three relationships use NoAction. The database refuses to delete an empresa,
			// articulo or tercero that still has rows here, so those rows must be removed first.
			builder.HasOne(a => a.empresa)
			   .WithMany(b => b.arthistocompras)
			   .HasForeignKey(c => c.empresaID)
			   .HasConstraintName("FK_arthistocompra_empresa")
			   .OnDelete(DeleteBehavior.NoAction);

			builder.HasOne(a => a.tercero)
			   .WithMany(b => b.arthistocompras)
			   .HasForeignKey(c => c.proveedorID)
			   .HasConstraintName("FK_arthistocompra_proveedor")
			   .OnDelete(DeleteBehavior.NoAction);

					//Indexes
			builder.HasIndex(x=>x.articuloID).HasName("IX_arthistocompra_articulo");
			// This index lets queries that filter by fechadesde alone avoid scanning the table.
			builder.HasIndex(x=>x.fechadesde).HasName("IX_arthistocompra_fechadesde");
			builder.HasIndex(x=>x.proveedorID).HasName("IX_arthistocompra_proveedorID");
			builder.HasIndex(x=>x.terceroID).HasName("IX_arthistocompra_terceroID");
			// The unique index makes empresaID, articuloID, the two dates, proveedorID and
			// terceroID a natural key. A second insert with the same six values fails in the
			// database.
			builder.HasIndex(x=>new{x.empresaID,x.articuloID,x.fechadesde,x.fechahasta,x.proveedorID,x.terceroID }).HasName("IXU_arthistocompra_articulofechaprov").IsUnique();
		}
	}
}
