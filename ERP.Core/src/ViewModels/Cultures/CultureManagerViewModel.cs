/*
 * Exposes the selectable cultures and the current UI culture to the interface. CultureComboItems
 * loads every non-deleted culture ordered by code, once, and caches the result.
 * CurrentCultureModel is matched lazily from that list by comparing codes to the IETF tag of
 * CurrentCulture. CurrentCulture has no backing field and reads and writes the static UICulture of
 * the Infralution localization CultureManager, so every instance sees the same value. Setting
 * CurrentCultureModel pushes its CultureInfo into CurrentCulture and raises change notifications
 * for both properties.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;

using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace ERP.Core.ViewModels.Cultures
{
    public class CultureManagerViewModel : BaseViewModel
    {
        #region Private Members

        private List<CultureModel> _cultureComboItems;

        #endregion

        #region Public Members

        public List<CultureModel> CultureComboItems
        {
            get
            {
                // Built on first read and then cached for the life of this instance. Cultures
                // added or deleted later are not picked up by this instance.
                if (_cultureComboItems == null)
                {
                    using (CultureModel cultureModel = new CultureModel())
                    {
                        // The first ToList runs the query before the using block disposes the
                        // temporary model. The wrapping into new CultureModel objects then works
                        // on objects already in memory.
                        _cultureComboItems = cultureModel.GetEntities(x => !x.IsDeleted, null).OrderBy(x => x.Code).ToList().Select(x => new CultureModel(x)).ToList();
                    }
                }
                return _cultureComboItems;
            }
        }

        /// <summary>
        /// This is a public field, so assigning it directly skips the culture update and the
        /// notifications done by the property setter.
        /// </summary>
        public CultureModel _currentCultureModel;
        public CultureModel CurrentCultureModel
        {
            get
            {
                // The lookup is cached only once a match is found. While CurrentCulture is null,
                // or nothing matches, the getter returns null and searches again on the next read.
                if (_currentCultureModel == null && CurrentCulture != null)
                {
                    // Stays null if no undeleted culture has a code equal to the current IETF
                    // tag.
                    _currentCultureModel = CultureComboItems.Where(x => x.Entity.Code == CurrentCulture.IetfLanguageTag).FirstOrDefault();
                }
                return _currentCultureModel;
            }
            set
            {
                _currentCultureModel = value;
                // The value must be non-null, because its CultureInfo is read. This line also
                // raises the CurrentCulture notification before the CurrentCultureModel
                // notification on the next line.
                CurrentCulture = _currentCultureModel.CultureInfo;
                NotifyPropertyChanged(nameof(CurrentCultureModel));
            }
        }

        public CultureInfo CurrentCulture
        {
            get { return Infralution.Localization.Wpf.CultureManager.UICulture; }
            set
            {
                Infralution.Localization.Wpf.CultureManager.UICulture = value;
                NotifyPropertyChanged(nameof(CurrentCulture));
            }
        }

        #endregion

        #region Construtors

        public CultureManagerViewModel() : base(true) { }

        #endregion

        #region Overrides

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        { }

        #endregion
    }
}
