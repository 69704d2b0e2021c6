/*
 * Maps the periodos entity to the dbo.periodos table for EF Core, one row per company and ano/mes
 * pair with bit flags, a numeric amount, audit columns and a row version. Configure fixes each
 * column's name, SQL type and nullability. It then adds the company relationship and a unique
 * index that limits how many periods a company can hold for the same ano and mes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Constants;
using ERP.Entities;

// Metodos útiles
// http://www.entityframeworktutorial.net/code-first/configure-one-to-many-relationship-in-code-first.aspx#code-first-one-to-many-conventions

namespace ERP.DAL.Core.Mapping
{
    public class periodosMap : IEntityTypeConfiguration<periodos>
    {

        #region Methods

        public void Configure(EntityTypeBuilder<periodos> builder)
        {
            // Table & Column Mappings

            builder.ToTable("periodos", "dbo");

            builder.HasKey(x => x.id)
                    .HasName("PK_Periodos")
                    .IsClustered();

            // SQL Server identity seeded at 1 with step 1, so the first row gets id 1 and the next
            // gets 2; EF Core leaves id out of the INSERT and reads the generated value back into
            // the entity.
            builder.Property(x => x.id)
                   .HasColumnName("id")
                   .HasColumnType("int")
                   .IsRequired()
                   .ValueGeneratedOnAdd()
                   .UseIdentityColumn(1L, 1);

            builder.Property(x => x.ano)
                   .HasColumnName("ano")
                   .HasColumnType("int")
                   .IsRequired();

            builder.Property(x => x.mes)
                   .HasColumnName("mes")
                   .HasColumnType("int")
                   .IsRequired();

            builder.Property(x => x.cerrado)
                   .HasColumnName("cerrado")
                   .HasColumnType("bit")
                   .IsRequired();

            builder.Property(x => x.actualizad)
                   .HasColumnName("actualizad")
                   .HasColumnType("bit")
                   .IsRequired();

            // numeric(15,2) holds 15 digits with 2 after the point, so the largest value is
            // 9999999999999.99; a value with more integer digits makes SQL Server raise an
            // overflow error on save.
            builder.Property(x => x.paag)
                   .HasColumnName("paag")
                   .HasColumnType("numeric(15,2)")
                   .IsRequired();

            // Because the value is generated on add and update, EF Core treats it as supplied by
            // the database and reads it back after each SaveChanges; IsUnicode(false) stores it as
            // single-byte varchar text of at most 12 characters.
            builder.Property(x => x.periodo)
                   .HasColumnName("periodo")
                   .HasColumnType("varchar(12)")
                   .IsUnicode(false)
                   .IsRequired(false)
                   .HasMaxLength(12)
                   .ValueGeneratedOnAddOrUpdate();

            // IsRowVersion makes this a concurrency token that the database changes on every
            // write: EF Core adds the original value to the WHERE clause of UPDATE and DELETE, and
            // if another writer changed the row first, no row matches and SaveChanges throws
            // DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila)
                   .HasColumnName("versionfila")
                   .HasColumnType("timestamp(8)")
                   .IsRequired()
                   .HasMaxLength(8)
                   .IsFixedLength()
                   .IsRowVersion();

            builder.Property(x => x.creadopor)
                   .HasColumnName("creadopor")
                   .HasColumnType("nvarchar(25)")
                   .IsRequired(false)
                   .HasMaxLength(25);

            builder.Property(x => x.fcreo)
                   .HasColumnName("fcreo")
                   .HasColumnType("datetime")
                   .IsRequired(false);

            builder.Property(x => x.modifipor)
                   .HasColumnName("modifipor")
                   .HasColumnType("nvarchar(25)")
                   .IsRequired(false)
                   .HasMaxLength(25);

            builder.Property(x => x.fupdate)
                   .HasColumnName("fupdate")
                   .HasColumnType("datetime")
                   .IsRequired(false);

            // Foreign key FK_periodos_empresa uses ClientSetNull, so the database constraint has
            // no cascade and the database refuses to delete a company that still has period rows.
            builder.Property(x => x.empresaID)
                   .HasColumnName("empresaID")
                   .HasColumnType("int")
                   .IsRequired();

            builder.Property(x => x.tipo)
                   .HasColumnName("tipo")
                   .HasColumnType("int")
                   .IsRequired();

            builder.Property(x => x.saldoactualizado)
                   .HasColumnName("saldoactualizado")
                   .HasColumnType("bit")
                   .IsRequired();

            builder.Property(x => x.saldocuentaactualizado)
                   .HasColumnName("saldocuentaactualizado")
                   .HasColumnType("bit")
                   .IsRequired();

            builder.Property(x => x.saldoinventarioactualizado)
                   .HasColumnName("saldoinventarioactualizado")
                   .HasColumnType("bit")
                   .IsRequired();

            builder.Property(x => x.saldodocumentoactualizado)
                   .HasColumnName("saldodocumentoactualizado")
                   .HasColumnType("bit")
                   .IsRequired();

            // escierre is part of the unique index on ano, mes, escierre and empresaID, so one
            // company can have at most two rows for a given ano/mes pair, one with escierre false
            // and one with it true; inserting a third row with the same four values fails.
            builder.Property(x => x.escierre)
                   .HasColumnName("escierre")
                   .HasColumnType("bit")
                   .IsRequired();

            builder.Property(x => x.fecha)
                   .HasColumnName("fecha")
                   .HasColumnType("date")
                   .IsRequired();

            // Foreign Keys

            builder.HasOne(a => a.empresa)
                   .WithMany(b => b.periodos_empresaID)
                   .HasForeignKey(c => c.empresaID)
                   .HasConstraintName("FK_periodos_empresa")
                   .OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes

            builder.HasIndex(x => new { x.ano, x.mes, x.escierre, x.empresaID })
                   .HasName("IX_periodos_anomes")
                   .IsUnique(true);

        }

        #endregion

    }

}
