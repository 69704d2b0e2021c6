/*
 * Maps the limite entity to the th.limite table for Entity Framework Core. The key is an identity
 * integer. The other columns are dates, integers, fixed-precision numbers and bit flags, and a
 * non-unique seven-column index covers the lookup columns. The settings take effect when EF Core
 * builds its model and applies this configuration, and they shape the SQL it emits and any
 * migrations it generates.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class limiteMap : IEntityTypeConfiguration<limite>
    {
        public void Configure(EntityTypeBuilder<limite> builder) 
        {
            // The table lives in the th schema rather than dbo, so queries and migrations target
            // th.limite.
            builder.ToTable("limite", "th");

            // Primary Key
            builder.HasKey(x => x.Id).HasName("PK_limite")
                   .IsClustered();

            // Properties
            builder.Property(x => x.Id)
                .IsRequired()
				.UseIdentityColumn()
				.HasColumnName(@"Id")
				.HasColumnType("int");           

            builder.Property(x => x.fechaini)
                .IsRequired()
                .HasColumnName(@"fechaini")
                .HasColumnType("date");           

            // Unlike fechaini, fechafin accepts NULL, so the entity property must be nullable to
            // hold rows with no fechafin value.
            builder.Property(x => x.fechafin)
                .IsRequired(false)
                .HasColumnName(@"fechafin")
                .HasColumnType("date");           

            builder.Property(x => x.clase)
                .IsRequired()
                .HasColumnName(@"clase")
                .HasColumnType("int");           

            builder.Property(x => x.subclase)
                .IsRequired(false)
                .HasColumnName(@"subclase")
                .HasColumnType("int");           

            // numeric(15,6) keeps 15 digits with 6 after the point, so the largest value is
            // 999999999.999999; extra decimals are rounded by SQL Server and a larger integer part
            // fails on save. The same type is used for limitesup, devengodesde and devengohasta.
            builder.Property(x => x.limiteinf)
                .IsRequired()
                .HasColumnName(@"limiteinf")
                .HasColumnType("numeric(15,6)");           

            builder.Property(x => x.limitesup)
                .IsRequired()
                .HasColumnName(@"limitesup")
                .HasColumnType("numeric(15,6)");           

            builder.Property(x => x.esporcentaje)
                .IsRequired()
                .HasColumnName(@"esporcentaje")
                .HasColumnType("bit");           

            builder.Property(x => x.esuvt)
                .IsRequired()
                .HasColumnName(@"esuvt")
                .HasColumnType("bit");           

            builder.Property(x => x.periodos)
                .IsRequired()
                .HasColumnName(@"periodos")
                .HasColumnType("int");           

            builder.Property(x => x.devengodesde)
                .IsRequired()
                .HasColumnName(@"devengodesde")
                .HasColumnType("numeric(15,6)");           

            builder.Property(x => x.devengohasta)
                .IsRequired()
                .HasColumnName(@"devengohasta")
                .HasColumnType("numeric(15,6)");           

            // The index is not unique, so identical combinations are allowed, and two of its
            // columns may be NULL. Because fechaini leads, SQL Server can seek on it alone or with
            // the following columns in order.
            builder.HasIndex(x => new { x.fechaini, x.fechafin, x.clase, x.subclase, x.periodos, x.esporcentaje, x.esuvt }, "IX_limite");

        }
    }
}
