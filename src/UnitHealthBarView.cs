/*
 * Draws a unit's HP as one or more stacked pip bars, each covering a slice of the HP range. Init
 * must run first: it sets the pip layout through HealthBarUtil, the number of bars in use and each
 * bar's HP range, then draws. Each update resizes a bar to its pip count and sets the health and
 * damage sprite right anchors as fractions of its range. A damage overlay enables the animator to
 * pulse, and LateUpdate copies the animated damageAlpha onto the damage sprites.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class UnitHealthBarView : MonoBehaviour
    {
        public int pipSpriteWidth = 28;

        public static readonly int MAX_PIPS_PER_BAR = 8;
        public static readonly int MAX_HP_PER_BAR = HealthBarUtil.HP_PER_PIP * MAX_PIPS_PER_BAR;

        /// <summary>
        /// Driven by the pulse animation; LateUpdate copies it to every damage sprite in use while
        /// the animator is enabled.
        /// </summary>
        [Range(0, 1)]
        public float damageAlpha = 1.0f;

        [System.Serializable]
        public class HealthBar
        {
            public UIWidget widget;
            public UISprite healthPipsSprite;
            public UISprite damagePipsSprite;
            public UISprite bgPipsSprite;
            public UISprite bgSprite;
            public int hpRangeMin { get; set; }
            public int hpRangeMax { get; set; }
            public int numPips { get; set; }
        }
        public enum HealthBarAlignment
        {
            Default,
            Left,
            Right
        }
        public List<HealthBar> healthBars;
        /// <summary>
        /// Smallest HP span drawn for a bar that has some health left, so a sliver stays visible.
        /// </summary>
        public static readonly int MIN_HP_WIDTH = 10;

        public HealthBarAlignment healthBarAlignment;

        private UnitModel associatedUnit;

        private int numPips;
        private float hpPerPip;
        private int numHealthBars;
        Animator animator;

        int currentHP;

        public void Init(UnitModel unit)
        {
            associatedUnit = unit;
            animator = GetComponent<Animator>();

            currentHP = unit.hp;
            HealthBarUtil.CalcHpBarSettings(unit.hpMax, out numPips, out hpPerPip);
            // Bars needed for the pips, rounded up: 20 pips gives 20 / 8 = 2.5, so 3 bars.
            numHealthBars = Mathf.CeilToInt(numPips / (float)MAX_PIPS_PER_BAR);
            for (int i = 0; i < healthBars.Count; i++)
            {
                HealthBar healthBar = healthBars[i];
                healthBar.widget.gameObject.SetActive(i < numHealthBars);
                if (!healthBar.widget.gameObject.activeSelf) continue;
                
                // With hpPerPip 10 and hpMax 200, hpPerBar is 80, and the bars cover 0-80, 80-160
                // and 160-200; the Min trims the last one.
                int hpPerBar = Mathf.RoundToInt(hpPerPip * MAX_PIPS_PER_BAR);
                healthBar.hpRangeMin = hpPerBar * i;
                healthBar.hpRangeMax = healthBar.hpRangeMin + Mathf.Min(hpPerBar, unit.hpMax - healthBar.hpRangeMin);
            }

            UpdateHealthBar(associatedUnit.hp);

            if (healthBarAlignment != HealthBarAlignment.Default)
            {
                AlignHealthBars();
            }
        }

        void AlignHealthBars()
        {
            for (int i = 0; i < healthBars.Count; i++)
            {
                HealthBar healthBar = healthBars[i];
                // Right alignment shifts a bar left by half its width, and Left shifts it right.
                // Vertically the first bar sits highest: height 10 with 3 bars gives y values of
                // 15, 5 and -5.
                float left = healthBarAlignment == HealthBarAlignment.Right ? -healthBar.widget.width / 2 : healthBar.widget.width / 2;

                healthBar.widget.transform.localPosition = new Vector3(Mathf.Ceil(left), healthBar.widget.height / 2 * healthBars.Count - healthBar.widget.height * i);
            }
        }

        public void SetUnitInfoHealthbar()
        {
            gameObject.transform.localScale = new Vector3(0.45f, 0.5f, 0.40f);
        }

        public void SetCeoInfoHealthbar()
        {
            gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        public void UpdateHealthBar()
        {
            UpdateHealthBar(currentHP);
        }

        public void UpdateHealthBar(int newHP)
        {
            // Stored so the parameterless overload can redraw; damage 0 hides the overlay.
            currentHP = newHP;

            for(int i = 0; i < numHealthBars; i++)
            {
                HealthBar healthBar = healthBars[i];
                UpdateHealthBar(healthBar, newHP, 0);
            }
        }

        /// <summary>
        /// Does not update currentHP, and negative damage is treated as 0.
        /// </summary>
        public void UpdateHealthBarWithDamage(int newHP, int damageDealt)
        {
            for (int i = 0; i < numHealthBars; i++)
            {
                HealthBar healthBar = healthBars[i];
                int dmg = damageDealt >= 0 ? damageDealt : 0;
                UpdateHealthBar(healthBar, newHP, dmg);
            }
        }

        public void SetVisible(bool visible)
        {
            for (int i = 0; i < numHealthBars; i++)
            {
                HealthBar healthBar = healthBars[i];
                healthBar.widget.gameObject.SetActive(visible);
            }
        }

        private void UpdateHealthBar(UnitHealthBarView.HealthBar healthBar, int hp, int damage)
        {
            int healthPerBar = healthBar.hpRangeMax - healthBar.hpRangeMin;
            int numPipsInRange = Mathf.RoundToInt(healthPerBar / hpPerPip);

            // With range 80-160, hp 100 and damage 30: newHpForBar is 20 and takenHpForBar is 50,
            // so 30 HP of this bar show as damage. Bars wholly above hp stay empty.
            int newHpForBar = Mathf.Clamp(hp - healthBar.hpRangeMin, 0, healthPerBar);
            int takenHpForBar = Mathf.Clamp(hp + damage - healthBar.hpRangeMin, 0, healthPerBar);
            int numDamagedPips = takenHpForBar - newHpForBar;
            
            // The left anchor is pinned before the width is set, so the bar grows from its left
            // edge; 8 pips at 28 gives a width of 224.
            healthBar.widget.leftAnchor.absolute = 0;
            healthBar.widget.UpdateAnchors();
            healthBar.widget.width = pipSpriteWidth * numPipsInRange;

            float healthPercent = (float)newHpForBar / healthPerBar;
            
            // For example, 4 HP left in an 80 HP range is drawn as 10/80.
            if (newHpForBar > 0 && newHpForBar < MIN_HP_WIDTH)
            {
                healthPercent = MIN_HP_WIDTH / (float)healthPerBar;
            }

            // With 20 of 80 HP, the health sprite ends at floor(224 * 0.25) = 56; the damage edge
            // below rounds up instead.
            healthBar.healthPipsSprite.rightAnchor.absolute = Mathf.FloorToInt(healthBar.widget.width * healthPercent);
            healthBar.healthPipsSprite.UpdateAnchors();

            if (numDamagedPips > 0)
            {
                float takenPercent = (float)takenHpForBar / healthPerBar;
                healthBar.damagePipsSprite.rightAnchor.absolute = Mathf.CeilToInt(healthBar.widget.width * takenPercent);
                healthBar.damagePipsSprite.UpdateAnchors();

                healthBar.damagePipsSprite.gameObject.SetActive(true);
                // The animator is shared by all bars, so within one update the last bar processed
                // decides whether it stays enabled; Play restarts pulse from the start.
                animator.enabled = true;

                animator.Play("pulse", 0, 0.0f);
            }
            else
            {
                healthBar.damagePipsSprite.gameObject.SetActive(false);
                animator.enabled = false;
            }
        }

        void LateUpdate()
        {
            if (animator == null || animator.enabled == false) return;
            for (int i = 0; i < numHealthBars; i++)
            {
                 healthBars[i].damagePipsSprite.alpha = damageAlpha;
            }
        }
    }
}
