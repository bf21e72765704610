/*
 * Health component that copies the VO's health into the shared fields collection and into the
 * public health field. Both visual methods extend the base dictionaries with that value.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class HealthComponentModel : ComponentModel
    {
        public int health;

		public HealthComponentModel(HealthComponentVO vo) : base(vo)
        {
			fields.AddField(ComponentField.HEALTH, vo.health);
            this.health = vo.health;
        }

		public override Dictionary<string, string> VisualFields()
		{
			var result = base.VisualFields();
			// Dictionary.Add throws if the base result already holds this key.
			result.Add(ComponentField.HEALTH.ToString(), health.ToString());
			return result;
		}

		public override Dictionary<string, int> NumericalVisualFields()
		{
			var result = base.NumericalVisualFields();
			result.Add(ComponentField.HEALTH.ToString(), health);
			return result;
		}
	}
}
