/*
 * Unit component that holds chassis type and armor. The constructor registers chassis type, health
 * and armor in fields, keeps chassis type and armor as public fields, and the visual methods add
 * those two to the base dictionaries.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class UnitComponentModel : ComponentModel
	{
        public string chassis_type;
		public int armor;
        public UnitComponentModel(UnitComponentVO vo) : base(vo)
        {
            fields.AddField(ComponentField.CHASSIS_TYPE, vo.chassis_type);
            // Health goes only into fields. It has no public field here and is not added to either
            // visual dictionary.
            fields.AddField(ComponentField.HEALTH, vo.health);
            fields.AddField(ComponentField.ARMOR, vo.armor);
			this.chassis_type = vo.chassis_type;
			this.armor = vo.armor;
        }

		public override Dictionary<string, string> VisualFields()
		{
			var result = base.VisualFields();
			result.Add(ComponentField.CHASSIS_TYPE.ToString(), chassis_type);
			result.Add(ComponentField.ARMOR.ToString(), armor.ToString());
			return result;
		}

		public override Dictionary<string, int> NumericalVisualFields()
		{
			var result = base.NumericalVisualFields();
			result.Add(ComponentField.ARMOR.ToString(), armor);
			return result;
		}
	}
}
