/*
 * Movement component that copies movement type and movement points from the VO into the fields
 * collection and into public fields. The string visual dictionary gets both values, but the
 * numerical one gets only the points.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class MovementComponentModel : ComponentModel
    {
        public string movement_type;
		public int movement_points;

		public MovementComponentModel(MovementComponentVO vo) : base(vo)
        {
            fields.AddField(ComponentField.MOVEMENT_TYPE, vo.movement_type);
            fields.AddField(ComponentField.MOVEMENT_POINTS, vo.movement_points);
            // Later changes to these public fields are not written back to fields by this class.
            this.movement_type = vo.movement_type;
            this.movement_points = vo.movement_points;
        }

		public override Dictionary<string, string> VisualFields()
		{
			var result = base.VisualFields();
			result.Add(ComponentField.MOVEMENT_POINTS.ToString(), movement_points.ToString());
            result.Add(ComponentField.MOVEMENT_TYPE.ToString(), movement_type);
			return result;
		}

		public override Dictionary<string, int> NumericalVisualFields()
		{
			var result = base.NumericalVisualFields();
			result.Add(ComponentField.MOVEMENT_POINTS.ToString(), movement_points);
			return result;
		}
	}
}
