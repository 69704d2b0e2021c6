/*
 * Holds the sealable description of one module: id, name, description and operations. Public
 * setters throw after Seal through CheckIfSealed. SetModules takes an operation list, skips that
 * check and wraps the list as Operations; Platform passes it the operations whose ModuleId equals
 * this Id.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Lic
{
    public class Module : SealableObject
    {
        short _Id;
        string _Name;
        string _Description;
        /// <summary>
        /// Starts empty, so a module with no matching operations still exposes a non-null list.
        /// </summary>
        ReadOnlyCollection<Operation> _Operations = new ReadOnlyCollection<Operation>(new Operation[0]);

        /// <summary>
        /// Id del Modulo
        /// </summary>
        public short Id
        {
            get { return _Id; }
            set { CheckIfSealed(); _Id = value; }
        }

        /// <summary>
        /// Nombre del Modulo
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { CheckIfSealed(); _Name = value; }
        }

        /// <summary>
        /// Descripcion del Modulo
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { CheckIfSealed(); _Description = value; }
        }

        /// <summary>
        /// Lista de las operaciones del Modulo
        /// </summary>
        public ReadOnlyCollection<Operation> Operations
        {
            get { return _Operations; }
            set { CheckIfSealed(); _Operations = value; }
        }

        internal void SetModules(System.Collections.Generic.IList<Operation> operations)
        {
            // Rejects the same Operation instance listed twice; the comparison is by reference, so
            // distinct objects sharing an Id pass.
            if (operations.Distinct().Count() != operations.Count())
            {
                throw new System.ArgumentException("Hay objetos 'Operation' repetidos", nameof(operations));
            }
            _Operations = new ReadOnlyCollection<Operation>(operations);
        }
    }
}
