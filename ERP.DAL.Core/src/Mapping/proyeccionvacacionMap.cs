/*
 * Maps the proyeccionvacacion entity onto table dbo.proyeccionvacacion for Entity Framework Core,
 * which calls Configure while building the model once this configuration is applied to the
 * ModelBuilder. Configure fixes the key, the exact SQL Server type, length and nullability of
 * every column, and two required relationships to areadatos and empresa, whose inverse collections
 * are proyeccionvacaciones. Each column name repeats its property name, so renaming a property
 * alone keeps the same column.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class proyeccionvacacionMap : IEntityTypeConfiguration<proyeccionvacacion>
    {
        public void Configure(EntityTypeBuilder<proyeccionvacacion> builder)
        {
            builder.ToTable("proyeccionvacacion", "dbo");
            // Clustered primary key on id, so rows are physically ordered by the identity value.
            builder.HasKey(x => x.id).HasName("PK_proyeccionvacacion").IsClustered();
            // IDENTITY column: EF leaves id out of the INSERT and reads the generated value back,
            // so a new entity only has its id after SaveChanges.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.contratoID).HasColumnName("contratoID").HasColumnType("int").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();
            // estadocontrato is the only text column allowed to be NULL; the other text columns
            // are NOT NULL, so saving a null in them fails in the database.
            builder.Property(x => x.estadocontrato).HasColumnName("estadocontrato").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.nominaID).HasColumnName("nominaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(30)").IsRequired().HasMaxLength(30);
            builder.Property(x => x.nomnomina).HasColumnName("nomnomina").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.nomter).HasColumnName("nomter").HasColumnType("nvarchar(200)").IsRequired().HasMaxLength(200);
            builder.Property(x => x.numcontrato).HasColumnName("numcontrato").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);
            // The three date columns use SQL Server date, so any time-of-day part of the property
            // value is not kept.
            builder.Property(x => x.fechainicontrato).HasColumnName("fechainicontrato").HasColumnType("date").IsRequired();
            builder.Property(x => x.fechafincontrato).HasColumnName("fechafincontrato").HasColumnType("date").IsRequired();
            builder.Property(x => x.fechacorte).HasColumnName("fechacorte").HasColumnType("date").IsRequired();
            // numeric(15,2) holds 13 integer digits and 2 decimals, so 3.456 is stored as 3.46;
            // every day count here and valor share this type and may be NULL.
            builder.Property(x => x.diaspendientes).HasColumnName("diaspendientes").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.diashabilescumplidoshistorico).HasColumnName("diashabilescumplidoshistorico").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.diashabilescumplidosalcorte).HasColumnName("diashabilescumplidosalcorte").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.diascompletosdisfrutados).HasColumnName("diascompletosdisfrutados").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.diashabilesdisfrutados).HasColumnName("diashabilesdisfrutados").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.diasdescontablesdisfrutadosperiodo).HasColumnName("diasdescontablesdisfrutadosperiodo").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.diascalendariodisfrutadosperiodo).HasColumnName("diascalendariodisfrutadosperiodo").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.cantidadcumplealcorte).HasColumnName("cantidadcumplealcorte").HasColumnType("int").IsRequired(false);

            // ClientSetNull gives the database constraint no cascade action, so SQL Server refuses
            // to delete an areadatos or empresa row while projections here still reference it.
            builder.HasOne(a => a.areadatos).WithMany(b => b.proyeccionvacaciones).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_proyeccionvacacion_areadatos");
            builder.HasOne(a => a.empresa).WithMany(b => b.proyeccionvacaciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_proyeccionvacacion_empresa");



        }




    }
}
