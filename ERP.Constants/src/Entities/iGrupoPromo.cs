/*
 * Declares the group record that ipromocion reaches through grupopromo and grupopromoID.
 */
namespace ERP.Constants.Entities
{
    public interface igrupopromo
    {
        public bool activo { get; set; }
        public int id { get; set; }
        public string nombre { get; set; }

    }
}
