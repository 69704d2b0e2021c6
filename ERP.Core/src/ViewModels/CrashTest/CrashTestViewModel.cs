/*
 * Throws an EntryPointNotFoundException from the first validation tick this view model receives.
 * Because the flag is set before the throw, every later tick goes to the base implementation
 * instead.
 */
using ERP.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.CrashTest
{
    public class CrashTestViewModel : BaseViewModel
    {
        private bool _isAlreadyCrashed;

        public CrashTestViewModel() : base(true)
        {
            ApplicationFunctionalityString = "Custom";
        }

        public override Task OnValidationTickElapsed()
        {
            if (!_isAlreadyCrashed)
            {
                // The flag is set before throwing because the throw leaves the method; had it been
                // set after, every tick would throw.
                _isAlreadyCrashed = true;
                throw new EntryPointNotFoundException("Cheers! You've found the deathly hallows!");
            }

            return base.OnValidationTickElapsed();
        }
    }
}
