/*
 * UnitModel whose maximum health, single attack component and defense type are set directly
 * through setters and returned by the overridden getters.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class DummyUnitModel : UnitModel
    {
        private AttackComponentModel acm;
        private string defenseType;

        public void SetHpMax(int hpMax)
        {
            this.hpMax = hpMax;
        }

        public void SetDummyAttackComponent(AttackComponentModel acm)
        {
            this.acm = acm;
        }

        /// <summary>
        /// Builds a new list on each call. The list is empty until an attack component is set, and
        /// otherwise holds only that one.
        /// </summary>
        public override List<AttackComponentModel> GetAttackComponents()
        {
            var result = new List<AttackComponentModel>();
            if (acm != null)
            {
                result.Add(acm);
            }
            return result;
        }

        public void SetDummyDefenseType(string defenseType)
        {
            this.defenseType = defenseType;
        }
        /// <summary>
        /// Null until SetDummyDefenseType is called.
        /// </summary>
        public override string GetDefenseType()
        {
            return defenseType;
        }
    }
}
