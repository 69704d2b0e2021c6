/*
 * Maps riesgo to the riesgo table in the th schema, keyed by a one-character code, with a required
 * name and employer percentage and a required link to empresa.
 */
using System.Data.Common;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class riesgoMap : IEntityTypeConfiguration<riesgo>
    {
        public void Configure(EntityTypeBuilder<riesgo> builder)
        {
            builder.ToTable(nameof(riesgo), "th");
            //Keys
            builder.HasKey(x => x.codigo).HasName("PK_riesgo").IsClustered(true);
            //Properties
            builder.Property(x => x.codigo).IsRequired(true).HasMaxLength(1).HasColumnType(typeName: "nvarchar(1)").HasColumnName(nameof(riesgo.codigo)).ValueGeneratedNever();
            builder.Property(x => x.nombre).IsRequired(true).HasMaxLength(50).HasColumnType(typeName: "nvarchar(50)").HasColumnName(nameof(riesgo.nombre));
            // numeric(5,4) keeps four decimals and one integer digit, so values run up to 9.9999.
            // A rate of 0.0522 fits, while 10 or more overflows.
            builder.Property(x => x.porcen_empleador).IsRequired(true).HasColumnName(nameof(riesgo.porcen_empleador)).HasColumnType(typeName: "numeric(5,4)");
            // The primary key is codigo alone, marked ValueGeneratedNever, so the caller must
            // supply it, and a given code cannot appear under two different empresaID values.
            builder.Property(x => x.empresaID).IsRequired(true).HasColumnName(nameof(riesgo.empresaID)).HasColumnType(typeName: "int");

            //Relationships
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.riesgos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_riesgo_empresa");
        }
    }
}
