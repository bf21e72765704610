/*
 * Holds the load type string that UnloadComponentModel.CanLoadUnit matches against its valid load
 * types.
 */
using UnityEngine;

namespace RalveZa {
	public class LoadComponentModel : ActionComponentModel {

		public string loadType { get; private set; }

		public LoadComponentModel(LoadComponentVO vo) : 
		base(vo) {
			loadType = vo.load_type;
		}

	}

}
