/*
 * Empty class with no members, so instances carry no data.
 */
namespace ERP.Entities.DTO
{
    public class metasDTO
    {
    }
}
