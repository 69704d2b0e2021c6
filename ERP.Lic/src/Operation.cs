namespace ERP.Lic
{
    /// <summary>
    /// Catalogue operation; its Id is a string, unlike Module and Application ids.
    /// </summary>
    public class Operation : SealableObject
    {
        string _Id;
        string _Name;
        string _Description;
        /// <summary>
        /// Matched against Module.Id when Platform groups operations under their modules.
        /// </summary>
        int _ModuleId;

        /// <summary>
        /// Id de la Operacion
        /// </summary>
        public string Id
        {
            get { return _Id; }
            set { CheckIfSealed(); _Id = value; }
        }

        /// <summary>
        /// Nombre de la operacion
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { CheckIfSealed(); _Name = value; }
        }

        /// <summary>
        /// Descripcion de la Operacion
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { CheckIfSealed(); _Description = value; }
        }

        /// <summary>
        /// Id del Modulo al que pertenece la Operacion
        /// </summary>
        public int ModuleId
        {
            get { return _ModuleId; }
            set { CheckIfSealed(); _ModuleId = value; }
        }
    }
}
