/*
 * Maps amordif to dbo.amordif for EF Core. It sets the column types, marks which columns are
 * nullable and which are filled by the database, and declares eight foreign-key relationships. Two
 * of those relationships reference cuenta and two reference tercero. Each relationship has its own
 * navigation pair and constraint name, so EF keeps them separate instead of merging them.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class amordifMap : IEntityTypeConfiguration<amordif>
{
    public void Configure(EntityTypeBuilder<amordif> builder)
    {
        builder.ToTable("amordif", "dbo");

        builder.HasKey(x => x.id)
            .IsClustered()
            .HasName("PK_amordif");

        // SQL Server assigns the identity value on insert, and EF copies it back into the entity
        // after SaveChanges.
        builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
        builder.Property(x => x.ctaorigen).HasColumnName("ctaorigen").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
        builder.Property(x => x.ctadestino).HasColumnName("ctadestino").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
        builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
        builder.Property(x => x.terceroID2).HasColumnName("terceroID2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
        builder.Property(x => x.ccostoID).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
        // numeric(15,2) holds at most 13 digits before the decimal point and two after, for
        // example 9999999999999.99.
        builder.Property(x => x.monto).HasColumnName("monto").HasColumnType("numeric(15,2)").IsRequired();
        builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired();
        // año, mes, cuota, anomes and uper are supplied by the database on both insert and update.
        // EF reads them back after saving, so values assigned in code are not what ends up stored.
        builder.Property(x => x.año).HasColumnName("año").HasColumnType("int").IsRequired(false).ValueGeneratedOnAddOrUpdate();
        builder.Property(x => x.mes).HasColumnName("mes").HasColumnType("int").IsRequired(false).ValueGeneratedOnAddOrUpdate();
        builder.Property(x => x.cuota).HasColumnName("cuota").HasColumnType("numeric(20,7)").IsRequired(false).ValueGeneratedOnAddOrUpdate();
        builder.Property(x => x.detalle).HasColumnName("detalle").HasColumnType("nvarchar(40)").IsRequired(false).HasMaxLength(40);
        // numeric(4,0) allows only whole values, up to 9999.
        builder.Property(x => x.meses).HasColumnName("meses").HasColumnType("numeric(4,0)").IsRequired(false);
        // IsUnicode(false) matches the varchar type, so this column is non-Unicode, unlike the
        // nvarchar columns.
        builder.Property(x => x.anomes).HasColumnName("anomes").HasColumnType("varchar(12)").IsRequired(false).IsUnicode(false).HasMaxLength(12).ValueGeneratedOnAddOrUpdate();
        builder.Property(x => x.uper).HasColumnName("uper").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6).ValueGeneratedOnAddOrUpdate();
        builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();
        builder.Property(x => x.areadatosdestID).HasColumnName("areadatosdestID").HasColumnType("int").IsRequired();
        builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();


        // ClientSetNull puts no cascade action on the database constraint. Any clearing of the
        // foreign key when a principal is deleted happens only for amordif rows that the context
        // is tracking.
        builder.HasOne(a => a.areadatos_areadatosID).WithMany(b => b.amordif_areadatosID).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amordif_areadatos");

        builder.HasOne(a => a.areadatosdest).WithMany(b => b.amordif_areadatosdestID).HasForeignKey(c => c.areadatosdestID).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amordif_areadatosdest");

        // ccostoID is nullable, so this relationship is optional, and tracked rows can have
        // ccostoID cleared to null when their ccosto is removed.
        builder.HasOne(a => a.ccosto).WithMany(b => b.amordif).HasForeignKey(c => c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amordif_ccosto");

        // ctadestino and ctaorigen both point at cuenta. The separate navigations
        // cuenta_ctadestino and cuenta_ctaorigen, with their own inverse collections, keep the two
        // links apart.
        builder.HasOne(a => a.cuenta_ctadestino).WithMany(b => b.amordif_ctadestino).HasForeignKey(c => c.ctadestino).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amordif_cuenta1");

        builder.HasOne(a => a.cuenta_ctaorigen).WithMany(b => b.amordif_ctaorigen).HasForeignKey(c => c.ctaorigen).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amordif_cuenta");

        builder.HasOne(a => a.empresa).WithMany(b => b.amordif).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amordif_empresa");

        // terceroID and terceroID2 are two optional links to tercero, each with its own
        // navigation, inverse collection and constraint name.
        builder.HasOne(a => a.tercero_terceroID).WithMany(b => b.amordif_terceroID).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amordif_tercero");

        builder.HasOne(a => a.tercero_terceroID2).WithMany(b => b.amordif_terceroID2).HasForeignKey(c => c.terceroID2).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amordif_tercero1");
    }
}
