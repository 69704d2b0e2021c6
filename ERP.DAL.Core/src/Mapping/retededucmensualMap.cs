/*
 * Maps the retededucmensual entity onto th.retededucmensual. Each row belongs to one tercero and
 * one company and holds an inactivo flag, a validity span whose end is optional, a required
 * certification date span, class codes, an amount and a percentage. Configure sets the identity
 * key, each column's SQL type and nullability, and two foreign keys, one to empresa and one to
 * tercero. Both foreign keys use client-side delete handling.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
    public class retededucmensualMap : IEntityTypeConfiguration<retededucmensual>
    {
        public void Configure(EntityTypeBuilder<retededucmensual> builder)
        {
            builder.ToTable("retededucmensual", "th");
            //* Poner PK
            builder.HasKey(x => x.id).HasName("PK_retededucmensual").IsClustered();

            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn()
                .ValueGeneratedOnAdd();

            // inactivo is a required bit, so every row stores true or false, and this mapping sets
            // no default for it.
            builder.Property(x => x.inactivo)
                .IsRequired()
                .HasColumnType("bit")
                .HasColumnName("inactivo");

            builder.Property(x => x.terceroID)
                .HasMaxLength(20)
                .HasColumnName("terceroID")
                .HasColumnType("nvarchar(20)")
                .IsRequired();

            builder.Property(x => x.fechaini)
                .HasColumnName("fechaini")
                .HasColumnType("date")
                .IsRequired();

            // fechafin is the only optional date, so a row may carry a start date with no end
            // date. Both certification dates stay required.
            builder.Property(x => x.fechafin)
                .HasColumnName("fechafin")
                .HasColumnType("date")
                .IsRequired(false);

            builder.Property(x => x.fechainicertifica)
                .HasColumnName("fechainicertifica")
                .HasColumnType("date")
                .IsRequired();

            builder.Property(x => x.fechafincertifica)
                .HasColumnName("fechafincertifica")
                .HasColumnType("date")
                .IsRequired();

            builder.Property(x => x.clase)
                .HasColumnName("clase")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.subclase)
                .HasColumnName("subclase")
                .HasColumnType("int")
                .IsRequired(false);

            builder.Property(x => x.procedimiento)
                .HasColumnName("procedimiento")
                .HasColumnType("int")
                .IsRequired(false);

            // numeric(15,2) caps valor at 9999999999999.99 with two decimals.
            builder.Property(x => x.valor)
                .HasColumnName("valor")
                .HasColumnType("numeric(15,2)")
                .IsRequired();

            builder.Property(x => x.detalle)
                .HasColumnName("detalle")
                .HasColumnType("nvarchar(max)")
                .IsRequired(false);

            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();

            // porcentaje uses decimal(14,4), with ten digits before the point and four after. A
            // value such as 3.1416 keeps all four decimals, unlike the two-decimal numeric
            // columns.
            builder.Property(x => x.porcentaje)
                .HasColumnName("porcentaje")
                .HasColumnType("decimal(14,4)")
                .IsRequired();


            builder.HasOne(a => a.empresa)
                .WithMany(b => b.retededucmensuales)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_retededucmensual_empresa");

            // Here the tercero navigation runs through terceroID, which is required, so every row
            // points to a tercero. ClientSetNull adds no cascade to the database constraint.
            builder.HasOne(a => a.tercero)
                .WithMany(b => b.retededucmensuales)
                .HasForeignKey(c => c.terceroID)
                .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_retededucmensual_tercero");

            
        }
    }
}
