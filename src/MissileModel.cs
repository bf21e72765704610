/*
 * Turns missile data into a model. It copies the allowed unit groups, converts each effect row
 * into an offset and a damage value, and keeps the ammo cap.
 */
using System.Collections.Generic;
using System;

namespace RalveZa
{
	public class MissileModel
	{
		public List<MissileEffect> effect;

		public List<string> unitGroups;

		public int ammoMax;

		public MissileModel(MissileVO vo)
		{
			// Copies the list, so later changes to the model's groups leave the data row
			// unchanged.
			unitGroups = new List<string>(vo.missile_unit_groups);
			effect = vo.missile_effect.ConvertAll(new Converter<MissileEffectVO, MissileEffect>(effVo => new MissileEffect(effVo)));
			ammoMax = vo.missile_max;
		}
	}

	public class MissileEffect
	{
		public MissileEffect(MissileEffectVO vo)
		{
			// The row's x and y become a single Point2.
			offset = new Point2(vo.x, vo.y);
			damage = vo.dmg;
		}

		public Point2 offset { get; private set; }
		public int damage { get; private set; }
	}

	public class MissileVO
	{
		public List<MissileEffectVO> missile_effect;

		public int missile_max;

		public List<string> missile_unit_groups;
	}

	public class MissileEffectVO
	{
		public int x;
		public int y;
		public int dmg;
	}
}
