/*
 * Maps the grupoctas entity onto the dbo.grupoctas SQL Server table for Entity Framework Core. It
 * sets each column's name, SQL type, length and nullability, a clustered primary key on id, a
 * row-version concurrency column, and many-to-one links to other entities. Most columns are
 * optional 15-character references, and each one is tied below to its own navigation and named
 * foreign-key constraint. There is also a required link to empresa and an optional link to ccosto.
 * Configure only records metadata, and no data is read or written here, so the types declared must
 * match the real table.
 */
namespace ERP.DAL.Core.Mapping
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;
    
    /// <summary>
    /// Implements IEntityTypeConfiguration so a model builder can apply it for grupoctas; the class
    /// keeps no state of its own.
    /// </summary>
    public class grupoctasMap
        :
            IEntityTypeConfiguration<grupoctas>
    {
        /// <summary>
        /// Runs when this configuration is applied to the model builder. The order of the property
        /// calls does not matter, although a later call on the same facet overrides an earlier one.
        /// Each HasForeignKey must name a property configured above.
        /// </summary>
        public void Configure(EntityTypeBuilder<grupoctas> builder)
        {
            // The schema is given explicitly as dbo, so the mapping does not depend on the
            // context's default schema.
            builder.ToTable("grupoctas",
            "dbo");
            // IsClustered is a SQL Server provider extension that orders the table physically by
            // id. PK_grupoctas is the key name EF uses when creating the key, and it is the name a
            // duplicate-key error reports.
            builder.HasKey(x => x.id)
                    .IsClustered()
                    .HasName("PK_grupoctas");
            
            // The key is a code of up to 6 characters chosen by the caller. ValueGeneratedNever
            // tells EF the database will not produce it, so each new grupoctas needs id set before
            // SaveChanges, and reusing an existing id fails on the primary key.
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("nvarchar(6)")
                .IsRequired()
                .HasMaxLength(6)
                .ValueGeneratedNever();
            // Besides id and clase, nombre is the only required text column. HasMaxLength repeats
            // the size from the column type so the model's length metadata agrees with
            // nvarchar(50).
            builder.Property(x => x.nombre)
                .HasColumnName(@"nombre")
                .HasColumnType("nvarchar(50)")
                .IsRequired()
                .HasMaxLength(50);
            // This is the first of the account references. It is nvarchar(15) and optional, so
            // null means no account is set for this role. Its relationship to the ctainvent
            // navigation is declared near the end of the method.
            builder.Property(x => x.ctainventID)
                .HasColumnName(@"ctainventID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // Follows the same optional 15-character pattern, with its key paired to the
            // ctacostoven navigation below.
            builder.Property(x => x.ctacostovenID)
                .HasColumnName(@"ctacostovenID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctacostocomID)
                .HasColumnName(@"ctacostocomID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // ctadevcompID backs the ctadevcomp navigation, whose constraint is
            // cuenta_ctadevcomp_fk.
            builder.Property(x => x.ctadevcompID)
                .HasColumnName(@"ctadevcompID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctacostproID)
                .HasColumnName(@"ctacostproID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaconsumoID)
                .HasColumnName(@"ctaconsumoID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaseparadID)
                .HasColumnName(@"ctaseparadID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // The constraint for ctaipoconID is named cuenta_ctaipocon_fk rather than using the
            // FK_grupoctas_ prefix, so check both naming styles when matching a column to its
            // constraint.
            builder.Property(x => x.ctaipoconID)
                .HasColumnName(@"ctaipoconID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // inveperio is a NOT NULL bit, so every row holds true or false.
            builder.Property(x => x.inveperio)
                .HasColumnName(@"inveperio")
                .HasColumnType("bit")
                .IsRequired();
            // This is the row-version concurrency token. SQL Server rewrites the 8-byte value on
            // every insert and update, and EF reads it back after saving. EF also puts the value
            // it originally loaded into the WHERE clause of each UPDATE and DELETE. If another
            // writer changed the row first, no row matches and SaveChanges throws
            // DbUpdateConcurrencyException, so an entity attached without its loaded versionfila
            // fails the check.
            builder.Property(x => x.versionfila)
                .HasColumnName(@"versionfila")
                .HasColumnType("timestamp(8)")
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();
            // creadopor, fcreo, modifipor and fupdate are plain optional columns. This mapping
            // gives them no default and no generated value, so they hold whatever the saving code
            // sets, or null.
            builder.Property(x => x.creadopor)
                .HasColumnName(@"creadopor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);
            // The type is datetime, not datetime2, so stored times are rounded to increments of
            // .000, .003 or .007 seconds.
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
            // The depreciation-style references ctadepID, ctaajuID, ctagtodep2ID and ctaajudepID
            // each get their own relationship below.
            builder.Property(x => x.ctadepID)
                .HasColumnName(@"ctadepID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaajuID)
                .HasColumnName(@"ctaajuID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctagtodep2ID)
                .HasColumnName(@"ctagtodep2ID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaajudepID)
                .HasColumnName(@"ctaajudepID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // clase holds exactly one non-Unicode character. IsUnicode(false) makes EF send
            // varchar rather than nvarchar parameters, and IsFixedLength matches char semantics. A
            // value like "A" fits, while a two-character string does not.
            builder.Property(x => x.clase)
                .HasColumnName(@"clase")
                .HasColumnType("char(1)")
                .IsRequired()
                .IsFixedLength()
                .IsUnicode(false)
                .HasMaxLength(1);
            // meses is a required int, and this mapping places no range on it beyond that of int.
            builder.Property(x => x.meses)
                .HasColumnName(@"meses")
                .HasColumnType("int")
                .IsRequired();
            // numeric(15,2) keeps 15 digits, 2 of them after the point, so the largest magnitude
            // it can store is 9,999,999,999,999.99. A value such as 12.345 cannot keep its third
            // decimal.
            builder.Property(x => x.vrsalva)
                .HasColumnName(@"vrsalva")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            // psalva and porcegas2 use the same numeric(15,2) shape, so the same range and
            // two-decimal scale apply to them.
            builder.Property(x => x.psalva)
                .HasColumnName(@"psalva")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.porcegas2)
                .HasColumnName(@"porcegas2")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            // ctagtodepID pairs with the ctagtodep navigation and is separate from ctagtodep2ID
            // above.
            builder.Property(x => x.ctagtodepID)
                .HasColumnName(@"ctagtodepID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaadminID)
                .HasColumnName(@"ctaadminID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctagtoadmID)
                .HasColumnName(@"ctagtoadmID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaservicID)
                .HasColumnName(@"ctaservicID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // ccostoID is 6 characters, shorter than the account references. It is the foreign key
            // of the ccosto relationship declared first among the foreign keys, whose inverse is
            // ccosto's grupoctas collection and whose constraint is FK_grupoctas_ccostoID.
            builder.Property(x => x.ccostoID)
                .HasColumnName(@"ccostoID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);
            // The payroll-style references from here on are optional like the rest. The names of
            // two of them differ from their navigations, as noted next.
            builder.Property(x => x.ctasalariopagarID)
                .HasColumnName(@"ctasalariopagarID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // ctaprimapagarID backs the navigation named ctaprimasporpagar. Only the HasForeignKey
            // call below fixes that pairing.
            builder.Property(x => x.ctaprimapagarID)
                .HasColumnName(@"ctaprimapagarID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // In the same way, ctavacacionpagarID is the key of the ctavacacionporpagar
            // navigation.
            builder.Property(x => x.ctavacacionpagarID)
                .HasColumnName(@"ctavacacionpagarID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctacesantiapagarID)
                .HasColumnName(@"ctacesantiapagarID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctainterescesantiapagarID)
                .HasColumnName(@"ctainterescesantiapagarID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaliquifinalpagarID)
                .HasColumnName(@"ctaliquifinalpagarID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaproduprocesoID)
                .HasColumnName(@"ctaproduprocesoID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctainvetranID)
                .HasColumnName(@"ctainvetranID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // empresaID is the one required link, and it ties every row to an empresa through
            // FK_grupoctas_empresa.
            builder.Property(x => x.empresaID)
                .HasColumnName(@"empresaID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.ctaingredevcompID)
                .HasColumnName(@"ctaingredevcompID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctagastodevcompID)
                .HasColumnName(@"ctagastodevcompID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctaingrevenexID)
                .HasColumnName(@"ctaingrevenexID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.ctadevvenexID)
                .HasColumnName(@"ctadevvenexID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // This is the longest column name in the table. Its navigation and constraint below
            // carry the same stem.
            builder.Property(x => x.ctapasivoestimadorecepcionordencompraID)
                .HasColumnName(@"ctapasivoestimadorecepcionordencompraID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            // datosextra is unbounded nvarchar(max) with no max length, so EF puts no size limit
            // on it.
            builder.Property(x => x.datosextra)
                .HasColumnName(@"datosextra")
                .HasColumnType("nvarchar(max)")
                .IsRequired(false);
            // Foreign keys
            builder.HasOne(a => a.ccosto).WithMany(b => b.grupoctas).HasForeignKey(c => c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ccostoID");
            // Each relationship below pairs a key column with a reference navigation and a named
            // inverse collection on the referenced entity. ClientSetNull makes the database
            // constraint non-cascading. Deleting a referenced row therefore nulls the key only on
            // grupoctas entities the context is tracking, and any untracked row that still points
            // at it makes the database reject the delete.
            builder.HasOne(a => a.ctaadmin).WithMany(b => b.gruposctasadmin).HasForeignKey(c => c.ctaadminID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaadmin");
            builder.HasOne(a => a.ctaaju).WithMany(b => b.gruposctasaju).HasForeignKey(c => c.ctaajuID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaaju");
            builder.HasOne(a => a.ctaajudep).WithMany(b => b.gruposctasajudep).HasForeignKey(c => c.ctaajudepID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaajudep");
            builder.HasOne(a => a.ctacesantiapagar).WithMany(b => b.gruposctascesantiapagar).HasForeignKey(c => c.ctacesantiapagarID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctacesantiapagar");
            builder.HasOne(a => a.ctaconsumo).WithMany(b => b.gruposctasconsumo).HasForeignKey(c => c.ctaconsumoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("cuenta_ctaconsumo_fk");
            builder.HasOne(a => a.ctacostocom).WithMany(b => b.gruposctascostocom).HasForeignKey(c => c.ctacostocomID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("cuenta_ctacostocom_fk");
            builder.HasOne(a => a.ctacostoven).WithMany(b => b.gruposctascostoven).HasForeignKey(c => c.ctacostovenID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("cuenta_ctacostoven");
            // The navigation here is ctacostpro, while its inverse collection is
            // gruposctascostopro.
            builder.HasOne(a => a.ctacostpro).WithMany(b => b.gruposctascostopro).HasForeignKey(c => c.ctacostproID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("cuenta_ctacostpro_fk");
            builder.HasOne(a => a.ctadep).WithMany(b => b.gruposctasdep).HasForeignKey(c => c.ctadepID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctadep");
            builder.HasOne(a => a.ctadevcomp).WithMany(b => b.gruposctasdevcomp).HasForeignKey(c => c.ctadevcompID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("cuenta_ctadevcomp_fk");
            // This relationship and several later ones use inverse collections named grupoctas_
            // followed by the column name, instead of the gruposctas prefix used elsewhere.
            builder.HasOne(a => a.ctadevvenex).WithMany(b => b.grupoctas_ctadevvenexID).HasForeignKey(c => c.ctadevvenexID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctadevvenex");
            builder.HasOne(a => a.ctagastodevcomp).WithMany(b => b.grupoctas_ctagastodevcompID).HasForeignKey(c => c.ctagastodevcompID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctagastodevcomp");
            // The inverse of ctagtoadm is gruposctasgtpadm and its constraint is
            // FK_grupoctas_ctagtpadm. Rename these only together with the referenced entity and
            // the database constraint.
            builder.HasOne(a => a.ctagtoadm).WithMany(b => b.gruposctasgtpadm).HasForeignKey(c => c.ctagtoadmID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctagtpadm");
            builder.HasOne(a => a.ctagtodep).WithMany(b => b.gruposctasgtodep).HasForeignKey(c => c.ctagtodepID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctagtodep");
            builder.HasOne(a => a.ctagtodep2).WithMany(b => b.gruposctasgtodep2).HasForeignKey(c => c.ctagtodep2ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctagtodep2");
            builder.HasOne(a => a.ctaingredevcomp).WithMany(b => b.grupoctas_ctaingredevcompID).HasForeignKey(c => c.ctaingredevcompID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaingredevcomp");
            builder.HasOne(a => a.ctaingrevenex).WithMany(b => b.grupoctas_ctaingrevenexID).HasForeignKey(c => c.ctaingrevenexID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaingrevenex");
            builder.HasOne(a => a.ctainterescesantiapagar).WithMany(b => b.gruposctasinterescesantiapagar).HasForeignKey(c => c.ctainterescesantiapagarID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctainterescesantiapagar");
            // ctainvent is one of the relationships whose constraints use the cuenta_..._fk
            // naming, along with ctaconsumo, ctacostocom, ctacostoven, ctacostpro, ctadevcomp,
            // ctaipocon and ctaseparad.
            builder.HasOne(a => a.ctainvent).WithMany(b => b.gruposctasinvent).HasForeignKey(c => c.ctainventID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("cuenta_ctainvent_fk");
            builder.HasOne(a => a.ctainvetran).WithMany(b => b.gruposctasinvetran).HasForeignKey(c => c.ctainvetranID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctainvetran");
            builder.HasOne(a => a.ctaipocon).WithMany(b => b.gruposctasipocon).HasForeignKey(c => c.ctaipoconID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("cuenta_ctaipocon_fk");
            builder.HasOne(a => a.ctaliquifinalpagar).WithMany(b => b.gruposctasliquifinalpagar).HasForeignKey(c => c.ctaliquifinalpagarID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaliquifinalpagar");
            builder.HasOne(a => a.ctapasivoestimadorecepcionordencompra).WithMany(b => b.grupoctas_ctapasivoestimadorecepcionordencompraID).HasForeignKey(c => c.ctapasivoestimadorecepcionordencompraID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctapasivoestimadorecepcionordencompra");
            // The navigation ctaprimasporpagar is joined here to the column ctaprimapagarID.
            builder.HasOne(a => a.ctaprimasporpagar).WithMany(b => b.gruposctasprimasporpagar).HasForeignKey(c => c.ctaprimapagarID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaprimasporpagar");
            builder.HasOne(a => a.ctaproduproceso).WithMany(b => b.gruposctasproduproceso).HasForeignKey(c => c.ctaproduprocesoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaproduproceso");
            builder.HasOne(a => a.ctasalariopagar).WithMany(b => b.gruposctassalariopagar).HasForeignKey(c => c.ctasalariopagarID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctasalariopagar");
            builder.HasOne(a => a.ctaseparad).WithMany(b => b.gruposctasseparad).HasForeignKey(c => c.ctaseparadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("cuenta_ctaseparad_fk");
            builder.HasOne(a => a.ctaservic).WithMany(b => b.gruposctasservic).HasForeignKey(c => c.ctaservicID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctaservic");
            // The navigation ctavacacionporpagar is joined here to the column ctavacacionpagarID.
            builder.HasOne(a => a.ctavacacionporpagar).WithMany(b => b.gruposctasvacacionporpagar).HasForeignKey(c => c.ctavacacionpagarID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_ctavacacionporpagar");
            // Because empresaID is required, EF cannot null it when an empresa is deleted.
            // Deleting a tracked empresa that still has tracked grupoctas fails in SaveChanges,
            // and untracked ones make the database refuse the delete, so groups must be removed or
            // reassigned first.
            builder.HasOne(a => a.empresa).WithMany(b => b.grupoctas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoctas_empresa");
        }
    }
}
