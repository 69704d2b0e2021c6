/*
 * Maps the __trackentitiesdeleted entity to dbo.__trackentitiesdeleted, with a clustered identity
 * id as its key. tablename (up to 80 characters) and eventdatetime are required. The int, bigint
 * and string id columns are all optional. A non-unique index on tablename then eventdatetime
 * permits repeated pairs and suits queries that filter by table, or by table and time.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;
public class __trackentitiesdeletedMap : IEntityTypeConfiguration<__trackentitiesdeleted>
{
    public void Configure(EntityTypeBuilder<__trackentitiesdeleted> builder)
    {
        builder.ToTable("__trackentitiesdeleted", "dbo");

        //Llave primaria
        builder.HasKey(x => x.id).HasName("PK___trackentitiesdeleted").IsClustered();

        //Campos
        builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();

        builder.Property(x => x.tablename).HasColumnName("tablename").HasColumnType("nvarchar(80)").IsRequired().HasMaxLength(80);

        builder.Property(x => x.eventdatetime).HasColumnName("eventdatetime").HasColumnType("datetime").IsRequired();

        // None of the three id columns is required, so a row may fill any mix of them, or none.
        builder.Property(x => x.idint).HasColumnName("idint").HasColumnType("int").IsRequired(false);

        builder.Property(x => x.idbigint).HasColumnName("idbigint").HasColumnType("bigint").IsRequired(false);

        // idstr holds up to 300 characters.
        builder.Property(x => x.idstr).HasColumnName("idstr").HasColumnType("nvarchar(300)").IsRequired(false).HasMaxLength(300);

        //Indices
        builder.HasIndex(x => new { x.tablename, x.eventdatetime }).HasName("IX___trackentitiesdeleted_eventdatetime");
    }
}
