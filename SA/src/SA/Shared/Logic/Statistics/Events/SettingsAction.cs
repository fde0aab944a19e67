/*
 * Holds the settings_action statistics event: a byte for each app and push setting, an unsigned
 * power range, and a LanguageChange value. Unlike the sealed events with internal constructors,
 * this class is public and unsealed and has a public constructor, so code outside the assembly can
 * create or extend it. Sanitize zeroes the numbers and nulls LanguageChange after the base reset.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    public class SettingsAction : GameEvent
    {
        public SettingsAction(){}
        
        public override string type
        {
            get { return "settings_action"; }
        }

        /// <summary>
        /// Each setting is a single byte written under a ui8 key, so it can hold 0 through 255.
        /// </summary>
        [JsonProperty("settings_bind_gamecenter/ui8")]
        public byte SettingsBindGamecenter { get; set; }

        [JsonProperty("settings_bind_facebook/ui8")]
        public byte SettingsBindFacebook { get; set; }

        [JsonProperty("settings_safe_battery_mode/ui8")]
        public byte SettingsSafeBatteryMode { get; set; }

        [JsonProperty("settings_sounds/ui8")]
        public byte SettingsSounds { get; set; }

        [JsonProperty("settings_music/ui8")]
        public byte SettingsMusic { get; set; }

        [JsonProperty("settings_userpic_set/ui8")]
        public byte SettingsUserpicSet { get; set; }

        [JsonProperty("push_settings_shield/ui8")]
        public byte PushSettingsShield { get; set; }

        [JsonProperty("push_settings_planet_progress/ui8")]
        public byte PushSettingsPlanetProgerss { get; set; }

        [JsonProperty("push_settings_fleet_repair/ui8")]
        public byte PushSettingsFleetRepair { get; set; }

        [JsonProperty("push_settings_events/ui8")]
        public byte PushSettingsEvents { get; set; }

        [JsonProperty("push_settings_corporation/ui8")]
        public byte PushSettingsCorporation { get; set; }

        [JsonProperty("push_settings_espionage/ui8")]
        public byte PushSettingsEspionage { get; set; }

        [JsonProperty("push_settings_attack/ui8")]
        public byte PushSettingsAttack { get; set; }

        [JsonProperty("push_settings_fleet_return/ui8")]
        public byte PushSettingsFleetReturn { get; set; }

        /// <summary>
        /// The only wider setting: a uint under a ui32 key.
        /// </summary>
        [JsonProperty("push_settings_power_range/ui32")]
        public uint PushSettingsPowerRange { get; set; }

        /// <summary>
        /// A StringEnum subtype whose own DisplayName supplies a key; no JsonProperty is given
        /// here.
        /// </summary>
        public LanguageChange LanguageChange { get; set; }
        
        public override void Sanitize()
        {
            // The resets run in reverse declaration order but still cover all sixteen properties;
            // order has no effect, since each is an independent assignment.
            base.Sanitize();
            
            
             PushSettingsPowerRange = 0;
             PushSettingsFleetReturn = 0;
             PushSettingsAttack = 0;
             PushSettingsEspionage = 0;
             PushSettingsCorporation = 0;
             PushSettingsEvents = 0;
             PushSettingsFleetRepair = 0;
             PushSettingsPlanetProgerss = 0;
             PushSettingsShield = 0;
             SettingsUserpicSet = 0;
             SettingsMusic = 0;
             SettingsSounds = 0;
             SettingsSafeBatteryMode = 0;
             SettingsBindFacebook = 0;
             SettingsBindGamecenter = 0;
                             LanguageChange = null; 
        }
    }
}
