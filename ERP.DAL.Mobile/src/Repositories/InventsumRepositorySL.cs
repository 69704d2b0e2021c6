/*
 * Declares an empty class that has only a parameterless constructor.
 */
using ERP.Entities.Mobile;

namespace ERP.DAL.Mobile.Repositories
{
    public class InventsumRepositorySL
    {
        public InventsumRepositorySL()
        {

        }
    }
}
