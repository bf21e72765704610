/*
 * Applies four runtime graphics options: fast animation, simple graphics, battery saving and low
 * resolution. Each has a Set method that changes the live scene or engine settings and, when
 * asked, stores a 1 or 0 flag in PlayerPrefs. ApplyCurrentlySavedSettings reads those flags back,
 * ResetAllSettings turns everything off without touching the stored flags, and SetOptionsForUnit
 * applies the per-unit options to a single unit. PostConstruct must run before SetLowRes, because
 * the halved resolution is computed from the screen size it records.
 */
using UnityEngine;
using System;

namespace RalveZa 
{

    /// <summary>
    /// implement all the available option for gfx (that can be changed at runtime)
    /// </summary>
    public class GraphicsOptionsService : IGraphicsOptionsService
    {
        /// <summary>
        /// Screen size is captured once at construction, and low-res mode halves these values
        /// rather than the current size, so toggling it repeatedly never shrinks the screen
        /// further.
        /// </summary>
        private int originalScreenWidth;
        private int originalScreenHeight;

        [PostConstruct]
        public void PostConstruct()
        {
            originalScreenWidth = Screen.width;
            originalScreenHeight = Screen.height;
        }

        /// <summary>
        /// A missing key reads as 0, so an option counts as on only when a stored value above zero
        /// exists.
        /// </summary>
        private bool IsOptimizationActive(string key)
        {
            var val = 0;
            if(PlayerPrefs.HasKey(key))
            {
                val = PlayerPrefs.GetInt(key);
            }
            return val > 0;
        }

        /// <summary>
        /// Passes no save flag, so reapplying the stored settings never rewrites them.
        /// </summary>
        public void ApplyCurrentlySavedSettings()
        {
            SetFastAnim(IsOptimizationActive(PlayerPrefsInt.ANIM_FASTANIM.key));
            SetSimpleGraphics(IsOptimizationActive(PlayerPrefsInt.GFX_SIMPLE.key));
            SetBatterySave(IsOptimizationActive(PlayerPrefsInt.GFX_BATTERY_SAVE.key));
            SetLowRes(IsOptimizationActive(PlayerPrefsInt.GFX_LOW_RES.key));
        }

        /// <summary>
        /// Only changes the running game; stored preferences keep their values, so a later
        /// ApplyCurrentlySavedSettings brings them back.
        /// </summary>
        public void ResetAllSettings()
        {
            SetFastAnim(false);
            SetSimpleGraphics(false);
            SetBatterySave(false);
            SetLowRes(false);
        }

  
        // ------------------------ FAST ANIM -----------------

        public void SetFastAnim(bool active, bool saveSetting = false, GameObject root = null)
        {
            // Fast mode runs movement and every Animator under each unit at 3x speed; normal mode
            // uses 1x.
            var speed = 1f;
            if(active)
            {
                speed = 3f;
            }

            UnitMovementView[] units;
            if(root != null)
            {
                // With a root, the search covers the root and its ancestors; without one, it
                // covers every active UnitMovementView in the scene.
                units = root.GetComponentsInParent<UnitMovementView>();
            }else{
                units = UnityEngine.Object.FindObjectsOfType(typeof(UnitMovementView)) as UnitMovementView[];
            }
            
            foreach(var m in units)
            {
                m.movementSpeedMultiplier = speed;
                var anims = m.GetComponentsInChildren<Animator>();
                foreach(var anim in anims)
                {
                    anim.speed = speed;
                }
            }

            if(saveSetting)
            {
                if(active)
                {
                    PlayerPrefs.SetInt(PlayerPrefsInt.ANIM_FASTANIM.key, 1);
                }else{
                    PlayerPrefs.SetInt(PlayerPrefsInt.ANIM_FASTANIM.key, 0);
                }
            }
        }


        // ------------------------ SIMPLE GRAPHICS -----------------

        public void SetSimpleGraphics(bool active, bool saveSetting = false, GameObject root = null)
        {
            UnitMovementView[] units;
            UnitFreezeWhenIdle[] freezes;
            UnitView[] animations;
            if(root != null)
            {
                // Movement and view components are searched on the root and its ancestors, and
                // freeze components on the root and its children. Without a root,
                // Resources.FindObjectsOfTypeAll also finds inactive objects.
                units = root.GetComponentsInParent<UnitMovementView>();
                freezes = root.GetComponentsInChildren<UnitFreezeWhenIdle>();
                animations = root.GetComponentsInParent<UnitView>();
            }else{
                units = Resources.FindObjectsOfTypeAll(typeof(UnitMovementView)) as UnitMovementView[];
                freezes = Resources.FindObjectsOfTypeAll(typeof(UnitFreezeWhenIdle)) as UnitFreezeWhenIdle[];
                animations = Resources.FindObjectsOfTypeAll(typeof(UnitView)) as UnitView[];
            }
            
            foreach(var m in units)
            {
                // Simple mode disables idle effects and enables both the freeze components and the
                // frozen view state; turning it off reverses all three.
                m.SetIdleEffectUsed(!active);
            }

            foreach(var freeze in freezes)
            {
                freeze.enabled = active;
            }

            foreach(var anim in animations)
            {
                anim.SetFrozenState(active);
            }

            // dont change quality settings if only unit-level setting
            if(root != null)
            {
                // Returning here also skips the save step below, so a per-unit call never writes
                // the preference.
                return;
            }

            var qualities = Resources.FindObjectsOfTypeAll(typeof(HideBasedOnQualitySetting)) as HideBasedOnQualitySetting[];
            foreach(var quality in qualities)
            {
                quality.gameObject.SetActive(!active);
            }

            // Quality levels are found by name, so the project's quality settings must contain
            // levels called "Low" and "Normal".
            var indexLow = Array.IndexOf(QualitySettings.names, "Low");
            var indexNormal = Array.IndexOf(QualitySettings.names, "Normal");

            if(active)
            {
                QualitySettings.SetQualityLevel(indexLow, true);
                // Sets the global LOW_END shader keyword, which any shader can branch on.
                Shader.EnableKeyword("LOW_END");
            }else{
                QualitySettings.SetQualityLevel(indexNormal, true);
                Shader.DisableKeyword("LOW_END");
            }

            if(saveSetting)
            {
                if(active)
                {
                    PlayerPrefs.SetInt(PlayerPrefsInt.GFX_SIMPLE.key, 1);
                }else{
                    PlayerPrefs.SetInt(PlayerPrefsInt.GFX_SIMPLE.key, 0);
                }
            }
        }

        // ------------------------ BATTERY SAVE -----------------

        public void SetBatterySave(bool active, bool saveSetting = false)
        {
            if(active)
            {
                // Battery save caps the frame rate at 30; otherwise the target is 60.
                Application.targetFrameRate = 30;
            }else{
                Application.targetFrameRate = 60;
            }

            if(saveSetting)
            {
                if(active)
                {
                    PlayerPrefs.SetInt(PlayerPrefsInt.GFX_BATTERY_SAVE.key, 1);
                }else{
                    PlayerPrefs.SetInt(PlayerPrefsInt.GFX_BATTERY_SAVE.key, 0);
                }
            }
        }

        // ------------------------ LOW RES -----------------

        public void SetLowRes(bool active, bool saveSetting = false)
        {
            if(active)
            {
                // For example, a 1920x1080 startup screen becomes 960x540, always fullscreen.
                Screen.SetResolution(originalScreenWidth / 2, originalScreenHeight / 2, true);
            }else{
                Screen.SetResolution(originalScreenWidth, originalScreenHeight, true);
            }

            if(saveSetting)
            {
                if(active)
                {
                    PlayerPrefs.SetInt(PlayerPrefsInt.GFX_LOW_RES.key, 1);
                }else{
                    PlayerPrefs.SetInt(PlayerPrefsInt.GFX_LOW_RES.key, 0);
                }
            }
        }

        /// <summary>
        /// Applies only the options that are stored as on and can be limited to one object
        /// hierarchy; battery save and low resolution are global and are not applied here.
        /// </summary>
        public void SetOptionsForUnit(GameObject unit)
        {
            if(IsOptimizationActive(PlayerPrefsInt.ANIM_FASTANIM.key))
            {
                SetFastAnim(true, false, unit);
            }
            if(IsOptimizationActive(PlayerPrefsInt.GFX_SIMPLE.key))
            {
                SetSimpleGraphics(true, false, unit);
            }
        }
    }

} //namespace
