/*
 * Maps the itinvent entity onto dbo.itinvent. Configure sets an identity key, column types and
 * nullability, five relationships with no database delete action, and five indexes. It then calls
 * InitializePartial, which leaves originalID out of the model. Quantities keep four decimals,
 * while cost values keep two.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Este clase se encarga de configurar las propiedades del modelo para una entidad
    /// </summary>
    public class itinventMap : IEntityTypeConfiguration<itinvent>
    {
        public void Configure(EntityTypeBuilder<itinvent> builder)       
        {
			builder.ToTable("itinvent", "dbo");
		
			// Primary Key
			builder.HasKey(x => x.id)
				.HasName("PK_itinvent");
			
			// The database assigns id from 1 upward in steps of 1, so inserts should not set it.
			builder.Property(x => x.id)
				.HasColumnName(@"id").HasColumnType("int")
				.IsRequired()
				.UseIdentityColumn(1, 1)
				.ValueGeneratedOnAdd();

			builder.Property(x => x.empresaID)
				.HasColumnName(@"empresaID").HasColumnType("int")
				.IsRequired();
			builder.Property(x => x.areadatosID)
				.HasColumnName(@"areadatosID").HasColumnType("int")
				.IsRequired();
			// The column is named documentID, not documentoID, and the documento relationship
			// below is keyed on it.
			builder.Property(x => x.documentID)
				.HasColumnName(@"documentID").HasColumnType("int")
				.IsRequired();
			builder.Property(x => x.fecha)
				.HasColumnName(@"fecha").HasColumnType("date")
				.IsRequired();
			builder.Property(x => x.itartrid)
				.HasColumnName(@"itartrid").HasColumnType("int")
				.IsRequired();
			builder.Property(x => x.articuloID)
				.HasColumnName(@"articuloID").HasColumnType("nvarchar(35)")
				.IsRequired()
				.HasMaxLength(35);
			builder.Property(x => x.bodegaID)
				.HasColumnName(@"bodegaID").HasColumnType("nvarchar(6)")
				.IsRequired()
				.HasMaxLength(6);
			// numeric(15,4) keeps four decimals, so a quantity such as 2.3755 is stored as given,
			// while the two cost columns keep only two places.
			builder.Property(x => x.cantidad)
				.HasColumnName(@"cantidad").HasColumnType("numeric(15,4)")
				.IsRequired();
			builder.Property(x => x.vrcosto)
				.HasColumnName(@"vrcosto").HasColumnType("numeric(15,2)")
				.IsRequired();
			builder.Property(x => x.vrcostototal)
				.HasColumnName(@"vrcostototal").HasColumnType("numeric(15,2)")
				.IsRequired();
			builder.Property(x => x.clasedoc)
				.HasColumnName(@"clasedoc").HasColumnType("nvarchar(2)")
				.IsRequired()
				.HasMaxLength(2);
			// estadocosto is the only nullable column in this table, so code that reads it must
			// handle a missing value.
			builder.Property(x => x.estadocosto)
				.HasColumnName(@"estadocosto").HasColumnType("smallint")
				.IsRequired(false);

			// Foreign keys
			builder.HasOne(a => a.areadatos).WithMany(b => b.itinvents).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_itinvent_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
			// articuloID and bodegaID are string keys limited to 35 and 6 characters, so the
			// related articulo and bodega keys must match these nvarchar values.
			builder.HasOne(a => a.articulo).WithMany(b => b.itinvents).HasForeignKey(c => c.articuloID).HasConstraintName("FK_itinvent_articulo").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.bodega).WithMany(b => b.itinvents).HasForeignKey(c => c.bodegaID).HasConstraintName("FK_itinvent_bodega").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.documento).WithMany(b => b.itinvents).HasForeignKey(c => c.documentID).HasConstraintName("FK_itinvent_documento").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.empresa).WithMany(b => b.itinvents).HasForeignKey(c => c.empresaID).HasConstraintName("FK_itinvent_empresa").OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes
            builder.HasIndex(x => new { x.articuloID, x.fecha }).HasName("IX_itinvent_articulo_fecha");
            builder.HasIndex(x => x.documentID).HasName("IX_itinvent_documentID");
            builder.HasIndex(x => new { x.empresaID, x.fecha }).HasName("IX_itinvent_empresa_fecha");
            // A composite index helps filters on its leading columns, so a filter on fecha alone
            // can use this index or the next one, while a lookup by empresaID uses
            // IX_itinvent_empresa_fecha.
            builder.HasIndex(x => new { x.fecha, x.bodegaID }).HasName("IX_itinvent_fecha_bodega");
            builder.HasIndex(x => new { x.fecha, x.clasedoc, x.articuloID, x.bodegaID }).HasName("IX_itinvent_fechaarticuloclasedoc");

            // Runs after all other configuration, so anything set there is applied last.
            InitializePartial(builder);
        }

        private void InitializePartial(EntityTypeBuilder<itinvent> builder)
        {
            // Ignore keeps originalID on the class but out of the table mapping, so it is never
            // read from or written to the database.
            builder.Ignore(t => t.originalID);
        }
    }
}
