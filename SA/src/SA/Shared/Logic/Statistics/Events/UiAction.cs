/*
 * Holds the ui_action statistics event: two action delays, a window and button, an attack
 * notification power, status, language, push and settings changes, a banner id, and zoom levels
 * and time. Instances can be created only inside the assembly. Sanitize resets the numbers to
 * zero, the Window, Button, NewStatus, PushSettingsChange and SettingsChange values to None, and
 * LanguageChange and Banner to null.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class UiAction : GameEvent
    {
        internal UiAction(){}

        public override sealed string type
        {
            get { return "ui_action"; }
        }

        [JsonProperty("user_action_delay/ui32")]
        public uint UserActionDelay { get; set; }

        [JsonProperty("button_action_delay/ui32")]
        public uint ButtonActionDelay { get; set; }

        public Window Window { get; set; }

        public Button Button { get; set; }

        [JsonProperty("attack_notification_power/ui32")]
        public uint AttackNotificationPower { get; set; }

        public NewStatus NewStatus { get; set; }

        public LanguageChange LanguageChange { get; set; }

        public PushSettingsChange PushSettingsChange { get; set; }

        public SettingsChange SettingsChange { get; set; }

        public BannerId Banner { get; set; }

        /// <summary>
        /// Previous and final zoom levels are both ushort, so a zoom change is recorded as two
        /// levels rather than as a signed difference.
        /// </summary>
        [JsonProperty("previous_zoom_lvl/ui16")]
        public ushort PreviousZoomLvl { get; set; }

        [JsonProperty("final_zoom_lvl/ui16")]
        public ushort FinalZoomLvl { get; set; }

        [JsonProperty("previous_zoom_sec/ui32")]
        public uint PreviousZoomSec { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();
            UserActionDelay = 0;
            ButtonActionDelay = 0;
            // These five values reset to None, while the two StringEnum-based values are cleared
            // to null instead.
            Window = Window.None;
            Button = Button.None;
            AttackNotificationPower = 0;
            NewStatus = NewStatus.None;
                            LanguageChange = null; 
            PushSettingsChange = PushSettingsChange.None;
            SettingsChange = SettingsChange.None;
                            Banner = null; 
            PreviousZoomLvl = 0;
            FinalZoomLvl = 0;
            PreviousZoomSec = 0;
        }
    }
}
