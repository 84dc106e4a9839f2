/*
 * Moves one train car along +X and pushes the hero bike out of its box on contact. A car without
 * Tparent drives itself: speed eases toward speed_need and it steers toward z_coord with an
 * occasional random sway. A car with Tparent follows it: X is locked part_length behind, z_coord
 * follows the mission's current part while that part is Train[0], and child 2 turns toward
 * Tparent's child 1. Contact costs a life or crashes the bike, depending on remaining lives and
 * god_culldown.
 */
using UnityEngine;

public class mt05_base : MonoBehaviour {

    public float anim_speed =1;
    internal GameObject content;
    internal Transform Tparent;
    private float turn_ang,z_offset;
    internal float speed_need = 5,z_coord,speed = 5,part_length =3.5f;
    private mt05_train MT05;
    private GameObject heroBike;

	void Start () {
        if (GameState.Levels.current_mission) MT05 = GameState.Levels.current_mission.GetComponent<mt05_train>();
        // Child 2 is only aimed at a parent, so it is hidden on a car without one.
        if (!Tparent) transform.GetChild(2).gameObject.active = false;
	}
	void Update () {
        // Texture scroll follows world X, wrapped into 0..1.
        if (anim_speed > 0) transform.GetChild(0).GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0, Mathf.Repeat(-transform.position.x * 0.35f * anim_speed, 1f)));

        if (!Tparent){
            z_offset = Mathf.Clamp01(z_offset - Time.deltaTime);
            // About one frame in 200 starts a sway once the last one ended; z_offset falls from 1
            // to 0 in a second, and its sine adds one full wave of up to 0.5 to the target.
            if (Random.Range(0,200)==0 && z_offset == 0) z_offset = 1;
            speed = Mathf.Lerp(speed, speed_need, Time.deltaTime * 3);
            // Target angle is the z error clamped to ±1 times 2.5, e.g. an error of 0.4 gives 1.0;
            // the car's yaw is -9 times this, so 2.5 gives -22.5 degrees.
            turn_ang = Mathf.Lerp(turn_ang, Mathf.Clamp(z_coord - transform.position.z, -1, 1) * 2.5f + Mathf.Sin(z_offset * 360 * Mathf.Deg2Rad) * 0.5f, speed * Time.deltaTime * 0.5f);
            transform.position = transform.position + new Vector3(0.9f * speed * Time.deltaTime, 0, speed * turn_ang * 0.2f * Time.deltaTime);
            transform.eulerAngles = new Vector3(0f, turn_ang * -9, 0);
        }else{
            if (MT05.cur_train_prt && MT05.cur_train_prt == MT05.Train[0])z_coord = Mathf.Lerp(z_coord, MT05.cur_train_prt.transform.position.z, Time.deltaTime * 5);
            z_offset = Mathf.Clamp01(z_offset - Time.deltaTime);
            if (Random.Range(0,200)==0 && z_offset == 0) z_offset = 1;

            turn_ang = Mathf.Lerp(turn_ang, Mathf.Clamp(z_coord - transform.position.z, -1, 1) * 2.5f + Mathf.Sin(z_offset * 360 * Mathf.Deg2Rad) * 0.5f, speed * Time.deltaTime * 0.5f);

            transform.position = transform.position + new Vector3(0.9f * speed * Time.deltaTime, 0, speed * turn_ang * 0.2f * Time.deltaTime);

            // X is overwritten after the move, so for a following car only the z change of the
            // previous step remains.
            transform.position = new Vector3(Tparent.position.x - part_length, transform.position.y, transform.position.z);
            transform.eulerAngles = new Vector3(0f, turn_ang * -9, 0);
            Transform LookAt = Tparent.GetChild(1);
            // Atan2 of the X and Z offsets gives the heading from +Z; subtracting 90 measures it
            // from +X, clamped to ±45.
            transform.GetChild(2).eulerAngles = new Vector3(270, Mathf.Clamp(Mathf.Atan2(LookAt.position.x - transform.GetChild(2).position.x, LookAt.position.z - transform.GetChild(2).position.z) * Mathf.Rad2Deg - 90, -45, 45), 0);
        }


        if (!heroBike)
        {
            heroBike = quavevan.bbike(GameState.Player.Hero);
        }else{

            Vector3 check_dist = new Vector3(2, 1f, 1.8f);//длинна бочины дистанция
            float _Z = z_coord;

            // The box is centred on z_coord unless it is more than 1 unit from the car's actual z
            // or the car has no parent.
            if (Mathf.Abs(_Z - transform.position.z) > 1 || !Tparent)_Z = transform.position.z;

            if (Tparent == false && heroBike.transform.position.x > transform.position.x) check_dist = new Vector3(2.4f, 1f, 1.8f); //последняя бочина длинее

            // Hit test against a box of half sizes check_dist, only while the bike meshes are on
            // and its rigidbody is kinematic.
            if (GameState.Player.Hero_bike.MeshsOn && heroBike.GetComponent<Rigidbody>().isKinematic && Mathf.Abs(heroBike.transform.position.x - transform.position.x) < check_dist.x && Mathf.Abs(heroBike.transform.position.z - _Z) < check_dist.z && Mathf.Abs(heroBike.transform.position.y - transform.position.y) < check_dist.y)
            {
                if (GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0) { //защита
                    // The value times 10000 clamped to ±1 works as a sign, 0 when positions are
                    // equal.
                    if (Tparent == false && heroBike.transform.position.x > transform.position.x + check_dist.x * 0.75f)
                    {  // положение последней будки вне рельс обработка столкновения
                        MT05.try_hit_timer = 0.8f;
                        float dir = Mathf.Clamp((heroBike.transform.position.x - transform.position.x) * 10000, -1, 1);
                        heroBike.transform.position = new Vector3(transform.position.x + dir * check_dist.x, heroBike.transform.position.y, heroBike.transform.position.z);//отодвигание буэб на окраину бочины
                        GameState.Player.Hero_bike.speed_UP = 1 ;
                        GameState.Player.Hero_bike.cur_speed_UP = 1;
                    }
                    else if (Mathf.Abs(heroBike.transform.position.z - transform.position.z) > check_dist.z * 0.9f || heroBike.transform.position.x > transform.position.x && Tparent)
                    {  // обработка по краям будки
                        float Zdir = Mathf.Clamp((heroBike.transform.position.z - transform.position.z) * 10000, -1, 1);
                        // Places the bike just outside the side, e.g. 1.05 * 1.8 = 1.89 from _Z.
                        heroBike.transform.position = new Vector3(heroBike.transform.position.x, heroBike.transform.position.y, _Z + Zdir * check_dist.z * 1.05f);//отодвигание буэб на окраину бочины
                        GameState.Player.Hero_bike.drift_hold = 0;
                        // If the bike already steers within 20 degrees of away from the car it is
                        // turned into an automatic drift.
                        if (Mathf.Abs(GameState.Player.Hero_bike.movement_angle - Zdir * 45) < 20)
                        {
                            GameState.Player.Hero_bike.cur_movement_angle = Zdir * -45;
                            GameState.Player.Hero_bike.movement_angle = Zdir * 45;
                            GameState.Player.Hero_bike.auto_drift = true;
                        }
                        else if (Mathf.Abs(GameState.Player.Hero_bike.movement_angle - GameState.Player.Hero_bike.cur_movement_angle) > 45)
                        {
                            GameState.Player.Hero_bike.cur_movement_angle = 0;
                        }

                    }else{
                        float Xdir = Mathf.Clamp((heroBike.transform.position.x - transform.position.x) * 10000, -1, 1);
                        heroBike.transform.position = new Vector3(transform.position.x + Xdir * check_dist.x, heroBike.transform.position.y, heroBike.transform.position.z);//отодвигание буэб на окраину бочины
                        // Pushed behind the car, speed_UP becomes -1 and speed is zeroed; pushed
                        // ahead, try_hit_timer is set.
                        GameState.Player.Hero_bike.speed_UP = Xdir;
                        if (heroBike.transform.position.x < transform.position.x)
                        {
                            GameState.Player.Hero_bike.cur_movement_speed = 0;
                        }else{
                            MT05.try_hit_timer = 0.8f;
                        }
                    }
                    if (GameState.Player.Hero_bike.god_culldown < 0.5f)
                    {
                        GameState.POOL.add_hit_obstacle(heroBike.transform.position + new Vector3(0.2f, 0.5f, 0)); //искры
                    }
                    // A life is lost only when no cooldown is running; the cooldown then restarts
                    // at 1, and one already running is held between 0.3 and 1.
                    if (GameState.Player.Hero_bike.god_culldown <= 0)
                    {
                        GameState.Player.destroy_life();
                    }
                    if (GameState.Player.Hero_bike.god_culldown > 0) GameState.Player.Hero_bike.god_culldown = Mathf.Clamp(GameState.Player.Hero_bike.god_culldown, 0.3f, 1);
                    else GameState.Player.Hero_bike.god_culldown = 1;
                }else{
                    // With no lives and no cooldown, contact crashes the bike.
                    GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
                    GameState.POOL.add_hit_obstacle(heroBike.transform.position + new Vector3(0.2f, 0.5f, 0)); //искры
                }
            }
        }
        
	}
}
