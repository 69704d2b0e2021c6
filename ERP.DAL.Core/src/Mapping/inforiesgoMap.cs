/*
 * Maps the inforiesgo entity onto dbo.inforiesgo for Entity Framework Core, which calls Configure
 * while it builds the model from the configurations registered with the context. Each property
 * gets its column name, SQL Server type, length and nullability, and each row is tied to one
 * empresa through empresaID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;

namespace ERP.DAL.Core.Mapping
{
    public class inforiesgoMap : IEntityTypeConfiguration<inforiesgo>
    {
        public void Configure(EntityTypeBuilder<inforiesgo> builder)
        {
             builder.ToTable("inforiesgo", "dbo");
            // The primary key constraint is named PK_riesgo, not after the table, so migrations
            // and scripts must refer to it by that name.
            builder.HasKey(x => x.id).IsClustered().HasName("PK_riesgo");
		    // IDENTITY column: EF leaves id out of the INSERT and reads the generated value back
		    // into the entity after SaveChanges.
		    builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
		    // A date column stores no time of day, so any time part of the value is not kept.
		    builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired();
		    builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
		    builder.Property(x => x.logusucreo).HasColumnName(@"logusucreo").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
		    builder.Property(x => x.logusumodi).HasColumnName(@"logusumodi").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
		    builder.Property(x => x.logfecreo).HasColumnName(@"logfecreo").HasColumnType("datetime").IsRequired(false);
		    builder.Property(x => x.logfemodi).HasColumnName(@"logfemodi").HasColumnType("datetime").IsRequired(false);
		    builder.Property(x => x.logpc).HasColumnName(@"logpc").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
		    builder.Property(x => x.logpcmodi).HasColumnName(@"logpcmodi").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
		    // Nullable bit, so the flag has three states: null, true and false.
		    builder.Property(x => x.protegido).HasColumnName(@"protegido").HasColumnType("bit").IsRequired(false);
		    builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
		    builder.Property(x => x.informe).HasColumnName(@"informe").HasColumnType("varbinary(max)").IsRequired(false);
            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.inforiesgos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_inforiesgo_empresa").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }

}
