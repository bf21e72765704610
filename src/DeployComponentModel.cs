/*
 * Holds the unit class ids a deployer can build and its deploy range from the VO.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	public class DeployComponentModel : ComponentModel {

		public List<string> buildUnitClassIds { get; private set; }
		public int deployRange { get; private set; }

		public DeployComponentModel(DeployComponentVO vo) : 
		base(vo) {
			// A null list logs a warning and becomes empty; otherwise the list is copied.
			if(vo.build_unit_class_ids == null) {
				Logger.Warn("No build units found in '" + vo.id + "'");
				this.buildUnitClassIds = new List<string>();
			} else {
				this.buildUnitClassIds = new List<string>(vo.build_unit_class_ids);
			}
			this.deployRange = vo.deploy_range;
		}
   
	}

}
