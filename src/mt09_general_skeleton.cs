/*
 * Runs a boss stage. On start it picks the general's lives, attack steps, sword use and terrain
 * chunk from the general level. Each frame it keeps the boss life HUD in step with gen_cur_lifes
 * and queues terrain chunks as the camera advances. Once the hero passes the first chunk's marker,
 * it spawns the pooled general behind the hero, handing it this component through _GS and its
 * steps2attak. When gen_cur_lifes is at zero, Update holds it there and keeps the meteor timer
 * reset.
 */
using UnityEngine;

public class mt09_general_skeleton : MonoBehaviour
{
    /// <summary>
    /// The inspector values of gen_lifes, steps2attak and using_sword are overwritten in Start by
    /// the level tiers.
    /// </summary>
    public int gen_lifes = 3;
    public int steps2attak = 2;
    public bool using_sword = true;
    public bool using_crown = true;

    public GameObject GR_land_start;
    public GameObject GR_land_walls;
    public GameObject GR_land_nowalls;
    private GameObject GR_land;

    internal int gen_cur_lifes;

    private bool first_loc;
    private float first_loc_x;

    void Start()
    {
        // The crown stays in use only while the decoded crown count is below the last index of
        // crown_UPG.
        if (quavevan.decod(GameState.Player.crown_count) < GameState.Player.crown_UPG.Length - 1)
        {
            using_crown = true; 
        }
        else
        {
            using_crown = false;
        }

		GR_land=GR_land_nowalls;

        int lgen = GameState.Player.get_lvl_general();

        if (!GameState.Player.help.main_game)//если тренировачный без боссов то лёгкий генерал
        {
            lgen = 0;
        }

		// This is the baseline for levels 0 and 1, and each threshold below layers on top. For
		// example, level 3 gives a sword, 2 lives and 2 steps, while level 6 gives a sword, 3
		// lives, 4 steps and the walled terrain.
		using_sword=false;
		gen_lifes=1;
		steps2attak=1;

		if(lgen>1)
		{
			using_sword=true;
			gen_lifes=2;
			steps2attak=1;
		}

		if(lgen>2)
		{
			gen_lifes=2;
			steps2attak=2;
		}

		if(lgen>3)
		{
			gen_lifes=3;
			steps2attak=3;
		}

		if(lgen>4)
		{
			GR_land=GR_land_walls;
		}

		if(lgen>5)
		{
			steps2attak=4;
		}

		if(GameState.Player.help.main_game)
		{
			GameState.ZoneLabels.print_general_lable();
		}			

        // Current lives start full here, and the HUD loop in Update reads them.
        gen_cur_lifes = gen_lifes;

        if (!GameState.Levels.last_mission)
        {
            GameState.Levels.clear_levels();
            GameState.cam_root_s.cam_2_angle(180f);
        }
    }

    void Update()
    {
        // Once the general is out of lives, this clamps the count and resets the meteor wait timer
        // to 25 on every frame.
        if (gen_cur_lifes < 1)
        {
            gen_cur_lifes = 0;
            GameState.Levels.meteor_wait_timer = 25f;
        }

        // The HUD updates only while the game is not paused and the hero is less than 49 units
        // ahead of the general, which spawns 50 units behind him.
        if (!GameState.MenuUi.pause && GameState.POOL.general.transform.position.x + 49f > GameState.Player.HeroBikeT.position.x)
        {
            if (!GameState.MenuUi.elements.dead[1].gameObject.active)
            {
                if (gen_cur_lifes > 0)
                {
                    if (!GameState.Player.help.mt09_first_start)
                    {
                        GameState.MenuUi.call_plane_girl_str("kiwi_mt09_start", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.shock);
                        GameState.Player.help.mt09_first_start = true;
                    }

                    GameState.MenuUi.elements.ene_lifes[0].gameObject.active = true;
                    GameState.MenuUi.elements.ene_lifes[0].status = true;
                }
                else
                {
                    GameState.MenuUi.elements.ene_lifes[0].status = false;
                }

                // Slots 1 to 3 are one life pip each, so with 2 lives pips 1 and 2 light and pip 3
                // goes off. A pip turning off while still lit presses slot 0 once, because its
                // status is cleared right after.
                for (int i = 1; i < 4; i++)
                {
                    if (i > gen_cur_lifes)
                    {
                        if (GameState.MenuUi.elements.ene_lifes[i].status)
                        {
                            GameState.MenuUi.elements.ene_lifes[0].press_this();
                        }
                        GameState.MenuUi.elements.ene_lifes[i].status = false;
                    }
                    else
                    {
                        GameState.MenuUi.elements.ene_lifes[i].gameObject.active = true;
                        GameState.MenuUi.elements.ene_lifes[i].status = true;
                    }
                }
            }
        }

		if(GameState.Player.HeroBikeT)
		{
			// This spawn runs once: it waits until the chunk loader below has set first_loc_x and
			// the hero crosses it, then places the general 50 units behind and gives it this
			// stage's steps2attak.
			if(!first_loc & first_loc_x>0 & GameState.Player.HeroBikeT.position.x>first_loc_x)
			{
				first_loc=true;
				GameState.Player.Hero_bike.speed_UP=0;
				GameState.POOL.general.enabled=true;
				GameState.POOL.general._GS=this;
	            GameState.POOL.general.transform.position = new Vector3(GameState.Player.HeroBikeT.position.x - 50f, 0f, 0);
				GameState.POOL.general.restart_general();
				GameState.POOL.general.gameObject.active = true;
				GameState.POOL.general.steps2attak=steps2attak;
			}
		}


		// A chunk is queued only when the build frontier minus the update offset falls behind the
		// camera and the load list is empty, so at most one chunk waits from here.
		if(GameState.Levels.ground_build_x-GameState.Levels.ground_update_offset<GameState.cam_root.transform.position.x & GameState.Levels.Load_List.Count==0)
		{
            GameState.Levels.Load_List.Add(GR_land);

            // The spawn marker comes from the first queued chunk only, 15 units before its build
            // position.
            if (first_loc_x < 1)
            {
				first_loc_x=GameState.Levels.ground_build_x-15f;
            }
		}    }
}
