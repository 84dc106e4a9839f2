/*
 * Holds the character clip frozen and steps it through a one-second segment chosen by Atype, in
 * 1/30 s frames. Stepping starts only once the parent element is almost fully shown.
 */
using UnityEngine;

public class NUI_kiwi : MonoBehaviour {

	public Animation Kiwi;
	float timer;

public int Canim;

[System.Serializable]
public enum _Atype{simple, shock, smile, passion, ooy};
public _Atype Atype;
_Atype oldAtype;

public NUI_elements nui_root;

public GameObject[] PTH;

void OnEnable(){
		reset();
}


	void reset () {
				Canim = (int)Atype;
				timer = Canim+0.04f;
				Kiwi.Stop();
				oldAtype = Atype;
	}

	void Update () {
				if (timer<Canim+1 & nui_root.phase>0.9f){timer += Time.unscaledDeltaTime; if (timer>Canim+1){timer=(float)(Canim+1);}}

				float time = (int)(timer*30);
				time = time/30;

				Kiwi["Take 001"].time = time;
				Kiwi["Take 001"].speed = 0;
				Kiwi.Play("Take 001");


				if (oldAtype != Atype){reset();}
	}
}
