/*
 * Shows the match HUD under the object tagged Match.UI. An existing child named matchHud.view is
 * made visible; otherwise the prefab is loaded from Resources and added.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace RalveZa {
	public class LoadMatchHudCommand : Command {
		public override void Execute() {
			GameObject uiLayerObj = GameObject.FindWithTag("Match.UI");
			GameObject matchHudObj = null;

			foreach(Transform child in uiLayerObj.transform) {
				if(child.gameObject.name == "matchHud.view") {
					matchHudObj = child.gameObject;
					MatchHudView hudView = matchHudObj.GetComponent<MatchHudView>();
					hudView.SetHudVisibilityState(true);
				}
			}

			// Anchors the new HUD to the UI layer with zero offsets, then sets a null anchor
			// target so the widget stops following the layer.
			if(matchHudObj == null) {
				matchHudObj = NGUITools.AddChild(uiLayerObj, Resources.Load("Prefabs/UI/matchHud.view") as GameObject);
				matchHudObj.name = "matchHud.view";
				matchHudObj.GetComponent<UIWidget>().SetAnchor(uiLayerObj, 0, 0, 0, 0);
				matchHudObj.GetComponent<UIWidget>().SetAnchor((Transform)null);
			}
		}
	}
}
