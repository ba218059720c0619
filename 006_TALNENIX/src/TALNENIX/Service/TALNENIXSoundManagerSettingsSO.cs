/*
 * Keeps the MoreMountains sound manager's settings as JSON in the save manager's local storage
 * under one key. Loading parses the stored JSON and applies it, with the on/off switches, master
 * volume and auto load and save flags forced to fixed values. If nothing usable is stored, it
 * writes and applies a default set instead. Saving writes the current Settings back to the same
 * key, and ApplySettings is the shared last step that installs a settings object, updates the
 * track volumes and raises the settings-loaded event.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using Newtonsoft.Json;
using UnityEngine;
using Dradaria;

namespace TALNENIX.Service
{

    [System.Serializable]
    public class TALNENIXSoundManagerSettingsSO : MMSoundManagerSettingsSO
    {
        public override void LoadSoundSettings()
        {
            MMSoundManagerSettings spliceSettings = null;
            // Any exception from reading or parsing is swallowed and treated as no settings, so
            // stored JSON that cannot be parsed falls back to the defaults below.
            try
            {
                spliceSettings = JsonConvert.DeserializeObject<MMSoundManagerSettings>(MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get<string>(LocalSaveKey.SOUND_MANAGER_SETTINGS, ""));
            }
            catch
            {
                spliceSettings = null;
            }
            
            // Null covers both a failed parse and stored JSON that parses to null.
            if (spliceSettings == null)
            {
                ResetSoundSettings();
                D.Log($" no Settings so new settings");
            }
            else
            {
                D.Log($"has Settings so load settings");
                // Only the music, SFX and UI volumes carry over from storage; master volume is
                // forced to 1 and every track switched on at each load, so a track saved as muted
                // comes back on.
                spliceSettings.OverrideMixerSettings = true;
                spliceSettings.MasterVolume = 1;
                spliceSettings.MasterOn = true;
                spliceSettings.MusicOn = true;
                spliceSettings.SfxOn = true;
                spliceSettings.UIOn = true;
                // AutoLoad and AutoSave are both forced off here, whereas ResetSoundSettings turns
                // AutoSave on.
                spliceSettings.AutoLoad = false;
                spliceSettings.AutoSave = false;
                D.Log($"settings.MusicVolume: {spliceSettings.MusicVolume}");
                D.Log($"settings.SfxVolume: {spliceSettings.SfxVolume}");
                D.Log($"settings.MasterVolume: {spliceSettings.MasterVolume}");
                D.Log($"settings.UIVolume: {spliceSettings.UIVolume}");
                ApplySettings(spliceSettings);
            }
            
        }

        public override void SaveSoundSettings()
        {
            D.Log($"settings.MusicVolume: {Settings.MusicVolume}");
            D.Log($"settings.SfxVolume: {Settings.SfxVolume}");
            D.Log($"settings.MasterVolume: {Settings.MasterVolume}");
            D.Log($"settings.UIVolume: {Settings.UIVolume}");
            
            // Writes the whole Settings object, so the master volume and switches are stored too,
            // even though loading overrides them.
            string soundManagerSettings = JsonConvert.SerializeObject(Settings);
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.SOUND_MANAGER_SETTINGS, soundManagerSettings);
        }

        public override void ResetSoundSettings()
        {
            
            // Defaults set every volume to 1, turn every track on and name the mixer parameter
            // each volume drives.
            MMSoundManagerSettings resetSettings = new MMSoundManagerSettings();
            resetSettings.MusicVolume = 1f;
            resetSettings.SfxVolume = 1f;
            resetSettings.MasterVolume = 1;
            resetSettings.UIVolume = 1;
            resetSettings.OverrideMixerSettings = true;
            resetSettings.MasterOn = true;
            resetSettings.MusicOn = true;
            resetSettings.SfxOn = true;
            resetSettings.UIOn = true;
            resetSettings.MasterVolumeParameter = "MasterVolume";
            resetSettings.MusicVolumeParameter = "MusicVolume";
            resetSettings.SfxVolumeParameter = "SfxVolume";
            resetSettings.UIVolumeParameter = "UiVolume";
            resetSettings.AutoLoad = false;
            resetSettings.AutoSave = true;
            
            // The defaults are written to storage before they are applied, so the next load finds
            // stored settings instead of resetting again.
            string soundManagerSettings = JsonConvert.SerializeObject(resetSettings);
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.SOUND_MANAGER_SETTINGS, soundManagerSettings);
            ApplySettings(resetSettings);
            
        }

        public void ApplySettings(MMSoundManagerSettings settings)
        {
            // Settings is assigned first so that ApplyTrackVolumes and the listeners of the
            // SettingsLoaded event, raised last, work from the new values.
            Settings = settings;
            ApplyTrackVolumes();
            
            MMSoundManagerEvent.Trigger(MMSoundManagerEventTypes.SettingsLoaded);
        }
    }
}
