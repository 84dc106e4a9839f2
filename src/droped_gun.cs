/*
 * A dropped gun flies for one second, moving 3 units per second along x while curves drive its
 * height, scale and spin, then destroys itself.
 */
using UnityEngine;

public class droped_gun : MonoBehaviour 
{
Vector3 start_pos;
public AnimationCurve Yspeed;
public AnimationCurve scale;
public AnimationCurve rotate;
float life;

void Start()
{
start_pos = transform.position;
}

void Update()
	{
	life += Time.deltaTime;
	if (life > 1) Destroy(gameObject);
	transform.position = start_pos + new Vector3(life*3, Yspeed.Evaluate(life), 0);
	transform.localScale = new Vector3(scale.Evaluate(life), scale.Evaluate(life), scale.Evaluate(life));
	transform.Rotate( new Vector3(rotate.Evaluate(life), rotate.Evaluate(life)*0.5f, 0) * Time.deltaTime * 60);
	}
}
