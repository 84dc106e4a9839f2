/*
 * Mirrors the x scale between −1 and 1 as the first child of the menu's NUI_GO animates in or out.
 */
using UnityEngine;

public class NUI_in_out_arrow : MonoBehaviour {
		

	void Update () {
				NUI_elements NE = GameState.MenuUi.NUI_GO.transform.GetChild(0).GetComponent<NUI_elements>();
				float phase = NE.phase;
				if (!NE.status){
						transform.localScale = new Vector3(2*quavevan.Berp03(phase)-1, 1,1);
				}else{
						transform.localScale = new Vector3(1-2*quavevan.Berp01(phase), 1,1);
				}

	}
}
