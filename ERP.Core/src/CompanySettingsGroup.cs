/*
 * Collects the CompanySetting instances created for one unit of work and loads the unloaded ones
 * together. CreateSetting builds each setting either from a value in the group's name-to-string
 * dictionary or as a pending default, then adds it to Settings. LoadAllSettings fills every
 * pending setting from that dictionary, or from one paramconfig query over all names.
 * GetSerializedLoadedValues produces a dictionary of the same shape, so a later group can be built
 * from it without querying.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Settings;
using ERP.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core
{
    public class CompanySettingsGroup
    {
        /// <summary>
        /// Only settings made through CreateSetting are added here, so LoadAllSettings and
        /// GetSerializedLoadedValues see just those.
        /// </summary>
        public HashSet<ICompanySetting> Settings { get; } = new HashSet<ICompanySetting>();

        // The _serializedCurrentValues param can be use when there is necessary an eager fetch but don't want to execute a query
        public CompanySettingsGroup(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
        {
            UOW = uow;
            SerializedCurrentValues = serializedCurrentValues;
            DeferredLoadGroup = deferredLoad;
        }
        
        public IUnitOfWork UOW { get; } // The UOW is an independient instance that do not affect to external UOW; it is used just to load settings

        /// <summary>
        /// When true, LoadAllSettings does nothing and settings load one by one on first access.
        /// </summary>
        bool DeferredLoadGroup { get; set; } = false;

        public Dictionary<string, string> SerializedCurrentValues { get; set; } = null;

        /// <summary>
        /// Arguments left null fall back to the group's dictionary and deferral flag. A name found
        /// in the dictionary always loads at once from its string, even when deferral was asked
        /// for. A name not found keeps the deferral flag, and if not deferred its setting starts
        /// pending with the default.
        /// </summary>
        public CompanySetting<T> CreateSetting<T>(string name, T defaultValue, IUnitOfWork uow = null, Dictionary<string, string> serializedCurrentValues = null, bool? deferredLoad = null)
        {
            serializedCurrentValues = serializedCurrentValues ?? SerializedCurrentValues;
            deferredLoad = deferredLoad ?? DeferredLoadGroup;

            bool isLoaded = false;
            string currentValue = null;

            if (serializedCurrentValues != null)
            {
                if (deferredLoad == false && serializedCurrentValues.ContainsKey(name))
                {
                    isLoaded = true;
                }

                if (serializedCurrentValues.ContainsKey(name))
                {
                    currentValue = serializedCurrentValues[name];
                    deferredLoad = false;
                }
            }

            // deferredLoad cannot be null here because of the fallback above.
            var newCompanySetting = new CompanySetting<T>(name, defaultValue, uow ?? UOW, currentValue, deferredLoad.Value, isLoaded);

            Settings.Add(newCompanySetting);

            return newCompanySetting;
        }

        // Get a dictionary with loaded settings; usefull to persist the current properties serialized, so you can restore them later
        public Dictionary<string, string> GetSerializedLoadedValues()
        {
            // Settings not yet loaded are left out, and two settings with the same Name would make
            // Add throw.
            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach (ICompanySetting setting in Settings)
            {
                if (setting.IsLoaded)
                {
                    result.Add(setting.Name, setting.Serialize());
                }
            }

            return result;
        }

        public void LoadAllSettings()
        {
            if (DeferredLoadGroup == true)
            {
                return;
            }

            // Returns when nothing is pending, which avoids the query below.
            if (!Settings.Any(t => t.IsLoaded == false))
            {
                return;
            }

            Dictionary<string, string> currentSettings = SerializedCurrentValues;

            // Without a dictionary, rows for all setting names are read in one query. Matching
            // entities are first detached from the repository, then GetQuery builds the
            // id-to-valor map; duplicate ids would make Add throw.
            if (currentSettings == null)
            {
                currentSettings = new Dictionary<string, string>();
                IRepository<paramconfig> paramconfigRepo = UOW.GetRepository<paramconfig>();

                List<string> paramConfigsIds = Settings.Select(t => t.Name).ToList();

                paramconfigRepo.GetEntities()
                    .Where(t => paramConfigsIds.Contains(t.id))
                    .ToList()
                    .ForEach(t => paramconfigRepo.Detach(t));

                foreach (paramconfig currentPC in paramconfigRepo.GetQuery(t => paramConfigsIds.Contains(t.id)).ToList())
                {
                    currentSettings.Add(currentPC.id, currentPC.valor);
                }
            }

            foreach (ICompanySetting setting in Settings)
            {
                if (!setting.IsLoaded)
                {
                    string currentValue = null;
                    // A name with no row gets null, which makes Load finish a pending setting with
                    // its default.
                    currentSettings.TryGetValue(setting.Name, out currentValue);

                    setting.Load(currentValue);
                }
            }
        }
    }
}
