using System;

namespace ERP.Lic
{
    /// <summary>
    /// A sealable object is read only afther call the Seal method.
    /// </summary>
    public class SealableObject
    {
        /// <summary>
        /// Once true it cannot be reset; there is no unseal.
        /// </summary>
        bool isSealed;

        /// <summary>
        /// Indicates when this object have beeen sealed
        /// </summary>
        public bool IsSealed
        {
            get { return isSealed; }
        }

        /// <summary>
        /// Applies seal protection so this object stays inmutable.
        /// No return back.
        /// </summary>
        public void Seal()
        {
            isSealed = true;
        }

        /// <summary>
        /// Throws exception if this object is sealed.
        /// </summary>
        protected void CheckIfSealed()
        {
            // Every setter calls this before writing, so writes after Seal throw.
            if (IsSealed)
                throw new Exception("Este es un objeto sellado y es de solo lectura");
        }
    }
}
