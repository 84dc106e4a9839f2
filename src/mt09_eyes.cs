/*
 * Keeps a projectile idle while it has a parent. Once detached, it shows its first child, flies at
 * five times velos, spins with its x position, and after life seconds spawns a bang 2 units
 * further along x and destroys itself.
 */
using UnityEngine;

public class mt09_eyes : MonoBehaviour
{
    Vector3 velos = new Vector3(5, 0f, 0);
    float life = 1;
    public float side = 1;
    // Start is called before the first frame update
    void Start()
    {
        life = Random.Range(0.5f,1.5f);
        velos = new Vector3(Random.Range(3f,5f), 0.5f,side*0.5f);
        transform.GetChild(0).gameObject.active = false;
    }

    // Update is called once per frame
    void Update()
    {
     if(transform.parent == null)
     {
         transform.GetChild(0).gameObject.active = true;
         transform.position += velos * Time.deltaTime * 5;
         transform.eulerAngles = new Vector3(0,90,transform.position.x*30);
         life -= Time.deltaTime;
         if(life<0){
             GameState.POOL.add_bang(transform.position + new Vector3(2,0,0),true,false);
             Object.Destroy(gameObject);
         }
     }

    }
}
