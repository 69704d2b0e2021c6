/*
 * Maps three entity classes onto tables in the dbo schema with the EF Core fluent API, giving each
 * column its name, SQL type, length and nullability, plus the primary key, foreign keys and unique
 * indexes. Each Configure method is independent and only records model metadata, so the three can
 * be applied in any order. All three tie their rows to an empresa through empresaID, and every
 * relationship here uses ClientSetNull, so the database itself never cascades a delete.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.DAL.Core.Mapping
{    
    /// <summary>
    /// Maps tagdef rows, which belong to one empresa and carry a name of up to 400 characters and a
    /// principal flag.
    /// </summary>
    public class tagdefMap : IEntityTypeConfiguration<tagdef>
    {        
        public void Configure(EntityTypeBuilder<tagdef> builder)
        {
            builder.ToTable("tagdef", "dbo");
            // The clustered primary key orders the table's rows physically by id.
            builder.HasKey(x => x.id)
                .HasName("PK_tagdef")
                .IsClustered(true);
                
			// An identity column means the database assigns id on insert and EF Core reads the new
			// value back into the entity after SaveChanges, so callers leave it at its default.
			builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn();

			builder.Property(x => x.empresaID)
                .HasColumnName(@"empresaID")
                .HasColumnType("int")
                .IsRequired();

			// The column type and HasMaxLength both say 400, so validation and the schema agree; a
			// longer name fails on save.
			builder.Property(x => x.nombre)
                .HasColumnName(@"nombre")
                .HasColumnType("nvarchar(400)")
                .IsRequired()
                .HasMaxLength(400);

			builder.Property(x => x.fupdate)
                .HasColumnName(@"fupdate")
                .HasColumnType("datetime")
                .IsRequired(false);

			builder.Property(x => x.principal)
                .HasColumnName(@"principal")
                .HasColumnType("bit")
                .IsRequired();

            // ClientSetNull only nulls foreign keys on tracked dependents; because empresaID is
            // required, deleting an empresa that still has tagdef rows is refused by the
            // database's foreign key.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.tagdef)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_tagdef_empresa");
        }
    }

    /// <summary>
    /// Maps tarbomb rows, keyed by a short code and linked to an account, a company and optionally
    /// a tax.
    /// </summary>
    public class tarbombMap : IEntityTypeConfiguration<tarbomb>
    {        
        public void Configure(EntityTypeBuilder<tarbomb> builder)
        {
            builder.ToTable("tarbomb", "dbo");
            builder.HasKey(x => x.codigo)
                .HasName("PK_tarbomb")
                .IsClustered(true);
                
			// ValueGeneratedNever makes the caller supply the code, at most 3 characters; a
			// duplicate code breaks the primary key on insert.
			builder.Property(x => x.codigo)
                .HasColumnName(@"codigo")
                .HasColumnType("nvarchar(3)")
                .IsRequired()
                .HasMaxLength(3)
                .ValueGeneratedNever();

			builder.Property(x => x.nombre)
                .HasColumnName(@"nombre")
                .HasColumnType("nvarchar(30)")
                .IsRequired()
                .HasMaxLength(30);

			// numeric(7,2) keeps five integer and two decimal digits, so the largest value is
			// 99999.99 and 12.345 is rounded to 12.35.
			builder.Property(x => x.porcentaje)
                .HasColumnName(@"porcentaje")
                .HasColumnType("numeric(7,2)")
                .IsRequired();

			// Required and unique (see the index below), so each account can back at most one
			// tarbomb row.
			builder.Property(x => x.cuentaID)
                .HasColumnName(@"cuentaID")
                .HasColumnType("nvarchar(15)")
                .IsRequired()
                .HasMaxLength(15);

			builder.Property(x => x.creadopor)
                .HasColumnName(@"creadopor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);

			builder.Property(x => x.fcreo)
                .HasColumnName(@"fcreo")
                .HasColumnType("datetime")
                .IsRequired(false);

			builder.Property(x => x.modifipor)
                .HasColumnName(@"modifipor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);

			builder.Property(x => x.fupdate)
                .HasColumnName(@"fupdate")
                .HasColumnType("datetime")
                .IsRequired(false);

			builder.Property(x => x.empresaID)
                .HasColumnName(@"empresaID")
                .HasColumnType("int")
                .IsRequired();

			// Nullable, so a row may exist without a tax; the matching navigation is optional.
			builder.Property(x => x.impuestoID)
                .HasColumnName(@"impuestoID")
                .HasColumnType("int")
                .IsRequired(false);

            builder.HasOne(a => a.cuenta)
                .WithMany(b => b.tarbomb)
                .HasForeignKey(c => c.cuentaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_tarbomb_cuenta");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.tarbomb)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_tarbomb_empresa");
            builder.HasOne(a => a.imptoimpuesto)
                .WithMany(b => b.tarbomb)
                .HasForeignKey(c => c.impuestoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_tarbomb_imptoimpuesto");
            // Unique on cuentaID alone: a second tarbomb pointing at the same account fails on
            // save.
            builder.HasIndex(x => x.cuentaID)
					.HasName(@"IX_tarbomb_cuentaID")
					.IsUnique(true);
            // At most one row per company and tax pair; when EF Core creates this index on SQL
            // Server with impuestoID nullable, it filters out rows with a null impuestoID, so
            // several untaxed rows per company may exist.
            builder.HasIndex(x => new {x.empresaID,x.impuestoID})
					.HasName(@"IXU_tarbomb_impuestoID")
					.IsUnique(true);
        }
    }

    /// <summary>
    /// Maps tarete rows, which add a minimum base, retention type, tax class, an assumed flag, an
    /// active flag, an optional inverse account and a row version to the tarbomb shape.
    /// </summary>
    public class tareteMap : IEntityTypeConfiguration<tarete>
    {        
        public void Configure(EntityTypeBuilder<tarete> builder)
        {
            builder.ToTable("tarete", "dbo");
            builder.HasKey(x => x.codigo)
                .HasName("PK_tarete")
                .IsClustered(true);
                
			builder.Property(x => x.codigo)
                .HasColumnName(@"codigo")
                .HasColumnType("nvarchar(3)")
                .IsRequired()
                .HasMaxLength(3)
                .ValueGeneratedNever();

			builder.Property(x => x.nombre)
                .HasColumnName(@"nombre")
                .HasColumnType("nvarchar(60)")
                .IsRequired()
                .HasMaxLength(60);

			// Three decimals here against two in tarbomb: a rate of 2.5 is stored as 2.500, and up
			// to twelve integer digits are allowed.
			builder.Property(x => x.porcentaje)
                .HasColumnName(@"porcentaje")
                .HasColumnType("numeric(15,3)")
                .IsRequired();

			builder.Property(x => x.baseminima)
                .HasColumnName(@"baseminima")
                .HasColumnType("numeric(15,2)")
                .IsRequired();

			builder.Property(x => x.cuentaID)
                .HasColumnName(@"cuentaID")
                .HasColumnType("nvarchar(15)")
                .IsRequired()
                .HasMaxLength(15);

			// As a row version, SQL Server changes this value on every write and EF Core adds the
			// loaded value to the WHERE clause of updates and deletes; if another writer changed
			// the row first, no row matches and SaveChanges throws DbUpdateConcurrencyException.
			builder.Property(x => x.versionfila)
                .HasColumnName(@"versionfila")
                .HasColumnType("timestamp(8)")
                .IsRequired(true)
                .HasMaxLength(8)
                .IsFixedLength(true)
                .IsRowVersion();

			builder.Property(x => x.creadopor)
                .HasColumnName(@"creadopor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);

			builder.Property(x => x.fcreo)
                .HasColumnName(@"fcreo")
                .HasColumnType("datetime")
                .IsRequired(false);

			builder.Property(x => x.modifipor)
                .HasColumnName(@"modifipor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);

			builder.Property(x => x.fupdate)
                .HasColumnName(@"fupdate")
                .HasColumnType("datetime")
                .IsRequired(false);

			builder.Property(x => x.tiporetencion)
                .HasColumnName(@"tiporetencion")
                .HasColumnType("int")
                .IsRequired();

			builder.Property(x => x.claseimpuesto)
                .HasColumnName(@"claseimpuesto")
                .HasColumnType("int")
                .IsRequired(false);

			builder.Property(x => x.asumida)
                .HasColumnName(@"asumida")
                .HasColumnType("bit")
                .IsRequired();

			builder.Property(x => x.empresaID)
                .HasColumnName(@"empresaID")
                .HasColumnType("int")
                .IsRequired();

			builder.Property(x => x.impuestoID)
                .HasColumnName(@"impuestoID")
                .HasColumnType("int")
                .IsRequired(false);

			// Optional second account, also up to 15 characters, that references the same cuenta
			// table as cuentaID.
			builder.Property(x => x.cuentainversaID)
                .HasColumnName(@"cuentainversaID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);

			builder.Property(x => x.activo)
                .HasColumnName(@"activo")
                .HasColumnType("bit")
                .IsRequired();

            // Two relationships point at cuenta, so each has its own pair of navigations; reusing
            // one collection for both would make EF Core unable to tell the two foreign keys
            // apart.
            builder.HasOne(a => a.cuenta_cuentaID)
                .WithMany(b => b.taretes_cuentaID)
                .HasForeignKey(c => c.cuentaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_tarete_cuenta");
            // Optional, because cuentainversaID is nullable; deleting the account sets this key to
            // null on tracked tarete rows.
            builder.HasOne(a => a.cuentainversa)
                .WithMany(b => b.taretes_cuentainversaID)
                .HasForeignKey(c => c.cuentainversaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_tarete_cuentainversa");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.taretes)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_tarete_empresa");
            builder.HasOne(a => a.imptoimpuesto)
                .WithMany(b => b.taretes)
                .HasForeignKey(c => c.impuestoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_tarete_imptoimpuesto");
            // As in tarbomb, a given account can be the main account of only one tarete row; the
            // inverse account has no such rule.
            builder.HasIndex(x => x.cuentaID)
					.HasName(@"IX_tarete_cuentaID")
					.IsUnique(true);
            // Same rule as tarbomb's index with the same name pattern: one tarete per company and
            // tax, with null taxes left out when EF Core creates it on SQL Server.
            builder.HasIndex(x => new {x.empresaID,x.impuestoID})
					.HasName(@"IXU_tarete_impuestoID")
					.IsUnique(true);
        }
    }
}
