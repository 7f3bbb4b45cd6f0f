/*
 * Binds a unit settings view model to persisted configuration values. AttachModel fills the lookup
 * lists from the unit setting service, restores the saved selections by matching stored decimal
 * ids against those lists, attaches the clear command, and then listens for property changes.
 * Every change, and every clear, writes all eight settings back through the configuration service
 * and commits them together. The two dictionaries share the same keys, so one key yields both the
 * configuration name and the value to store. GetAllCrewMembers reads the crew ids straight from
 * configuration and does not depend on the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using telviRo.Framework;
using telviRo.Application.ViewModels;
using telviRo.Application.Services.Interfaces;
using telviRo.Framework.Services.Interfaces;
using telviRo.Domain;


namespace telviRo.Application.Controllers
{
    public class UnitSettingsController : Controller
    {
        #region Private Data member
        /// <summary>
        /// Set only by AttachModel; SaveConfigSetting and GetConfigurationSettings read it, so
        /// neither can run before a model is attached.
        /// </summary>
        private UnitSettingsViewModel model;
        private IUnitSettingService unitSettingService;
        private IConfigurationService configurationService;
        private LookupValue[] users;

        // Dictionaries to mapping the configuration keys and Viewmodel values
        readonly Dictionary<string, string> KeySettingsMapping = new Dictionary<string, string>()
        {
            { "SelectedUnit",      "UnitId"},
            { "SelectedBase",      "BaseId"},
            { "SelectedUnitType",  "UnitTypeId"},
            { "SelectedShift",     "ShiftId"},
            { "SelectedCrew1User",  "Crew1UserId"},
            { "SelectedCrew2User",  "Crew2UserId"},
            { "SelectedCrew3User",  "Crew3UserId"},
            { "SelectedCrew4User",  "Crew4UserId"},
        };

        /// <summary>
        /// Turns each selection into the decimal stored for it, giving 0 when nothing is selected.
        /// Its keys must match KeySettingsMapping, because SaveConfigSetting looks up both
        /// dictionaries with the same key.
        /// </summary>
        readonly Dictionary<string, Func<UnitSettingsViewModel, decimal>> ValueSettingsMapping = new Dictionary<string, Func<UnitSettingsViewModel, decimal>>()
        {
            { "SelectedUnit",      (u) => u.SelectedUnit     == null ? 0 : u.SelectedUnit.Value.GetDecimal()},
            { "SelectedBase",      (u) => u.SelectedBase     == null ? 0 : u.SelectedBase.Value.GetDecimal()},
            { "SelectedUnitType",  (u) => u.SelectedUnitType == null ? 0 : u.SelectedUnitType.Value.GetDecimal()},
            { "SelectedShift",     (u) => u.SelectedShift    == null ? 0 : u.SelectedShift.Value.GetDecimal()},
            { "SelectedCrew1User",  (u) => u.SelectedCrew1User == null ? 0 : u.SelectedCrew1User.Value.GetDecimal()},
            { "SelectedCrew2User",  (u) => u.SelectedCrew2User == null ? 0 : u.SelectedCrew2User.Value.GetDecimal()},
            { "SelectedCrew3User",  (u) => u.SelectedCrew3User == null ? 0 : u.SelectedCrew3User.Value.GetDecimal()},
            { "SelectedCrew4User",  (u) => u.SelectedCrew4User == null ? 0 : u.SelectedCrew4User.Value.GetDecimal()},
        };
        #endregion


        #region Constructor
        public UnitSettingsController(IUserService userService, IUnitSettingService unitSettingService, IConfigurationService configurationService)
        {
            this.unitSettingService = unitSettingService;
            this.configurationService = configurationService;
        }
        #endregion


        #region public methods
        /// <summary>
        /// Gets the existing configuration settings for UnitId, BaseId, UnitTypeId, ShiftId and Crew1UserId to Crew4UserId.
        /// </summary>
        /// <param name="model"> UnitSettings Viewmodel</param>
        public void AttachModel(UnitSettingsViewModel model)
        {
            using (new Tracer("UnitSettingsController-AttachModel"))
            {
                // The user list is fetched once, and each crew slot gets its own List instance
                // built from it, so changing one crew list leaves the other three unchanged.
                users = unitSettingService.GetAllUsers().ToArray();

                this.model = model;
                this.model.Crew1Users = new List<LookupValue>(users);
                this.model.Crew2Users = new List<LookupValue>(users);
                this.model.Crew3Users = new List<LookupValue>(users);
                this.model.Crew4Users = new List<LookupValue>(users);

                this.model.Units = unitSettingService.GetAllUnits();
                this.model.Bases = unitSettingService.GetAllBases();
                this.model.UnitTypes = unitSettingService.GetAllUnitType();
                this.model.Shifts = unitSettingService.GetAllShifts();

                // Must come after the lists are filled, because selections are matched against
                // them. It also comes before the listener is attached, so the selection
                // assignments it makes do not each trigger a full save through
                // HandleChangesInModel.
                GetConfigurationSettings();

                this.model.ClearSettingsCommand = new RelayCommand<UnitSettingsViewModel>(ClearAllUnitSettings);

                AddWeakEventListener(this.model, HandleChangesInModel);
            }
        }


        /// <summary>
        /// Gets all the crew members saved in the configuration.
        /// </summary>
        public decimal[] GetAllCrewMembers()
        {
            decimal[] crewMembers = new decimal[4];
            // Reads configuration rather than the model, so it reflects the last saved values. A
            // missing or unparsable entry comes back as 0 in its slot.
            decimal savedCrew1User = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedCrew1User"]));
            decimal savedCrew2User = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedCrew2User"]));
            decimal savedCrew3User = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedCrew3User"]));
            decimal savedCrew4User = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedCrew4User"]));

            crewMembers[0] = savedCrew1User;
            crewMembers[1] = savedCrew2User;
            crewMembers[2] = savedCrew3User;
            crewMembers[3] = savedCrew4User;

            return crewMembers;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Gets the configuration settings from the database. 
        /// If the settings are not present then it doesn't set it as selected value in the viewmodel.
        /// If only unittype value is not present then it takes the staff default value from the Services table.
        /// </summary>
        private void GetConfigurationSettings()
        {
            decimal savedUnit = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedUnit"]));
            decimal savedBase = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedBase"]));
            decimal savedUnitType = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedUnitType"]));
            decimal savedShift = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedShift"]));
            decimal savedCrew1User = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedCrew1User"]));
            decimal savedCrew2User = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedCrew2User"]));
            decimal savedCrew3User = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedCrew3User"]));
            decimal savedCrew4User = GetConfigurationValue(configurationService.GetSetting(KeySettingsMapping["SelectedCrew4User"]));

            bool shouldSave = false;

            // A unit type of 0 means no usable stored value. The staff default from the services
            // table is used instead, and shouldSave then writes it back at the end of this method.
            if (savedUnitType == 0)
            { 
                savedUnitType = unitSettingService.GetTableRow(TableStringDeclarations.SERVICES, null)[ColumnStringDeclarations.STAFF_DEFAULT].GetDecimal();
                shouldSave = true;
            }

            // FirstOrDefault returns null when no item matches. For example, a saved unit of 0
            // with no unit whose value is 0 leaves SelectedUnit null. If two items share an id,
            // the first one is selected.
            model.SelectedUnit = model.Units.Where(b => b.Value.GetDecimal() == savedUnit).FirstOrDefault();
            model.SelectedBase = model.Bases.Where(b => b.Value.GetDecimal() == savedBase).FirstOrDefault();
            model.SelectedUnitType = model.UnitTypes.Where(b => b.Value.GetDecimal() == savedUnitType).FirstOrDefault();
            model.SelectedShift = model.Shifts.Where(b => b.Value.GetDecimal() == savedShift).FirstOrDefault();
            model.SelectedCrew1User = model.Crew1Users.Where(b => b.Value.GetDecimal() == savedCrew1User).FirstOrDefault();
            model.SelectedCrew2User = model.Crew2Users.Where(b => b.Value.GetDecimal() == savedCrew2User).FirstOrDefault();
            model.SelectedCrew3User = model.Crew3Users.Where(b => b.Value.GetDecimal() == savedCrew3User).FirstOrDefault();
            model.SelectedCrew4User = model.Crew4Users.Where(b => b.Value.GetDecimal() == savedCrew4User).FirstOrDefault();

            // All selections are assigned before this save runs, so the fallback unit type is
            // written along with the other restored values rather than with a half-filled model.
            if (shouldSave)
                SaveConfigSetting();
        }


        /// <summary>
        /// TryParse leaves k at 0 when parsing fails, so null, an empty string or "abc" all yield
        /// 0. Parsing uses the current culture, the same culture ToString uses when
        /// SaveConfigSetting writes the values.
        /// </summary>
        public static decimal GetConfigurationValue(string value)
        {
            decimal k = 0;
            decimal.TryParse(value, out k);
            return k;
        }

        /// <summary>
        /// Saves the settings whenever a property of the ViewModel changes.
        /// </summary>
        /// <param name="source">UnitSettingsViewModel object</param>
        /// <param name="args">Event arguments of the property change</param>
        private void HandleChangesInModel(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Any property change, including a change to a lookup list rather than a selection,
            // rewrites all eight settings.
            SaveConfigSetting();
        }


        /// <summary>
        /// Saves all the settings to the configuration
        /// </summary>
        private void SaveConfigSetting()
        {
            using (new Tracer("UnitSettingsController-SaveConfigSetting"))
            {
                // Each call writes one setting under its configuration name. A null selection is
                // stored as "0", which GetConfigurationSettings later reads back as "no
                // selection".
                Action<string, UnitSettingsViewModel> save = (key, model) =>
                {
                    configurationService.UpdateSetting(KeySettingsMapping[key], ValueSettingsMapping[key](model).ToString());
                };

                save("SelectedUnit", this.model);
                save("SelectedBase", this.model);
                save("SelectedUnitType", this.model);
                save("SelectedShift", this.model);
                save("SelectedCrew1User", this.model);
                save("SelectedCrew2User", this.model);
                save("SelectedCrew3User", this.model);
                save("SelectedCrew4User", this.model);

                // The eight updates are committed with one call here, after all of them are
                // applied.
                configurationService.SaveSettings();
            }
        }


        /// <summary>
        /// This method is called when the "Clear" button is pressed and it resets all the settings to null.
        /// </summary>
        private void ClearAllUnitSettings(UnitSettingsViewModel model)
        {
            // A null model leaves the stored settings untouched. Otherwise every selection is set
            // to null, so each setting is then saved as "0". On the next AttachModel, that stored
            // 0 sends the unit type back to the staff default, while the other selections come
            // back empty unless a list item has value 0.
            if (model != null)
            {
                model.SelectedUnit = null;
                model.SelectedBase = null;
                model.SelectedUnitType = null;
                model.SelectedShift = null;
                model.SelectedCrew1User = null;
                model.SelectedCrew2User = null;
                model.SelectedCrew3User = null;
                model.SelectedCrew4User = null;

                // Called explicitly so the cleared values are persisted and committed even if the
                // null assignments above do not raise change notifications.
                SaveConfigSetting();
            }
        }
        #endregion
    }
}
