/*
 * Maps the atflibrodepreciaactivo entity onto dbo.atflibrodepreciaactivo, where each row ties one
 * atfactivo to one atflibrodeprecia for an empresa and stores the dates, money amounts and period
 * counts kept for that pairing. Four foreign keys link it to atfactivo, atflibrodeprecia, empresa
 * and the optional atffactorconsumo. A unique index allows only one row per activoID and
 * librodepreciaID within an empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class atflibrodepreciaactivoMap : IEntityTypeConfiguration<atflibrodepreciaactivo>
    {
        public void Configure(EntityTypeBuilder<atflibrodepreciaactivo> builder)
        {
            builder.ToTable("atflibrodepreciaactivo", "dbo");
            builder.HasKey(x => x.id).HasName("PK_atflibrodepreciaactivo").IsClustered();
            // This table's own id is an int identity starting at 1 and stepping by 1, unlike the
            // bigint activoID and librodepreciaID columns it refers to.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.librodepreciaID).HasColumnName(@"librodepreciaID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.activoID).HasColumnName(@"activoID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.activado).HasColumnName(@"activado").HasColumnType("bit").IsRequired();
            builder.Property(x => x.estado).HasColumnName(@"estado").HasColumnType("int").IsRequired();
            builder.Property(x => x.metododeprecia).HasColumnName(@"metododeprecia").HasColumnType("int").IsRequired();
            builder.Property(x => x.fechaadquisicion).HasColumnName(@"fechaadquisicion").HasColumnType("date").IsRequired();
            // Money columns use numeric(12,2), which allows ten integer digits and two decimals,
            // so the largest amount that can be stored is 9999999999.99.
            builder.Property(x => x.vrprecioadquisicion).HasColumnName(@"vrprecioadquisicion").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.vrotroscostos).HasColumnName(@"vrotroscostos").HasColumnType("numeric(12,2)").IsRequired();
            // fechabaja, fechasustitucion, fechasalidaservicio and fechaultimadeprecia are the
            // only nullable dates here; fechaadquisicion and fechainicialdeprecia must always be
            // set.
            builder.Property(x => x.fechabaja).HasColumnName(@"fechabaja").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.vrvalorventa).HasColumnName(@"vrvalorventa").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.fechasustitucion).HasColumnName(@"fechasustitucion").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fechasalidaservicio).HasColumnName(@"fechasalidaservicio").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fechainicialdeprecia).HasColumnName(@"fechainicialdeprecia").HasColumnType("date").IsRequired();
            builder.Property(x => x.fechaultimadeprecia).HasColumnName(@"fechaultimadeprecia").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.vidautil).HasColumnName(@"vidautil").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.periodosdeprecia).HasColumnName(@"periodosdeprecia").HasColumnType("int").IsRequired();
            // periodosdepreciarestante keeps four decimals while periodosdeprecia is a whole int,
            // so the remaining count can be fractional, such as 11.5 against 12.
            builder.Property(x => x.periodosdepreciarestante).HasColumnName(@"periodosdepreciarestante").HasColumnType("numeric(12,4)").IsRequired();
            builder.Property(x => x.vrcostodesmantela).HasColumnName(@"vrcostodesmantela").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.vrvalormerma).HasColumnName(@"vrvalormerma").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.vrsalvamento).HasColumnName(@"vrsalvamento").HasColumnType("numeric(12,2)").IsRequired();
            // factorconsumoID is the only optional foreign key in this map, so a row may have no
            // atffactorconsumo link, while consumoestimado stays required either way.
            builder.Property(x => x.factorconsumoID).HasColumnName(@"factorconsumoID").HasColumnType("bigint").IsRequired(false);
            builder.Property(x => x.consumoestimado).HasColumnName(@"consumoestimado").HasColumnType("numeric(15,4)").IsRequired();
            // With ClientSetNull, no cascade is written into the database; when a principal is
            // deleted, Entity Framework Core nulls the foreign key only on the dependents the
            // context is tracking.
            builder.HasOne(a => a.atfactivo).WithMany(b => b.atflibrodepreciaactivos).HasForeignKey(c => c.activoID).HasConstraintName("FK_atflibrodepreciaactivo_activo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.atffactorconsumo).WithMany(b => b.atflibrodepreciaactivos).HasForeignKey(c => c.factorconsumoID).HasConstraintName("FK_atflibrodepreciaactivo_atffactorconsumo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.atflibrodeprecia).WithMany(b => b.atflibrodepreciaactivos).HasForeignKey(c => c.librodepreciaID).HasConstraintName("FK_atflibrodepreciaactivo_atflibrodeprecia").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.atflibrodepreciaactivos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_atflibrodepreciaactivo_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            // The unique index lets each activoID appear at most once in a given librodepreciaID
            // per empresaID; a second row for activo 7 in libro 3 of the same empresa is rejected.
            builder.HasIndex(x => new { x.activoID, x.librodepreciaID, x.empresaID }).HasName("IX_atflibrodepreciaactivo_activolibrodepID").IsUnique();
        }
        
    }
    }
