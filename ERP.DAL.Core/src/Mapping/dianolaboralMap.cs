/*
 * Maps dianolaboral to th.dianolaboral, keyed on id, and declares no relationships.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class dianolaboralMap : IEntityTypeConfiguration<dianolaboral>
    {
        public void Configure(EntityTypeBuilder<dianolaboral> builder)
        {
            builder.ToTable("dianolaboral", "th");
            builder.HasKey(x => x.id).HasName("PK_dianolaboral");
        }
    }
}
