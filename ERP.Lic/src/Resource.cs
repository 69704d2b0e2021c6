namespace ERP.Lic
{
    /// <summary>
    /// Resource type read from the platform XML; sealing blocks setters but Platform never seals
    /// it.
    /// </summary>
    public class Resource : SealableObject
    {
        short _Id;
        string _Name;
        string _Description;

        /// <summary>
        /// Código de un tipo de recurso
        /// </summary>
        public short Id { get { return _Id; } set { CheckIfSealed(); _Id = value; } }

        /// <summary>
        /// Nombre del tipo de recurso
        /// </summary>
        public string Name { get { return _Name; } set { CheckIfSealed(); _Name = value; } }

        /// <summary>
        /// Una descripción para un tipo de recurso
        /// </summary>
        public string Description { get { return _Description; } set { CheckIfSealed(); _Description = value; } }
    }
}
