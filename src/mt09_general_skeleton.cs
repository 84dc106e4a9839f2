using UnityEngine;

public class mt09_general_skeleton : MonoBehaviour
{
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

    /// <summary>
    /// Sets the general's difficulty from get_lvl_general: a higher value adds the sword, lives,
    /// steps before attacking and walled ground.
    /// </summary>
    void Start()
    {
        if (quavevan.decod(_S.PL.crown_count) < _S.PL.crown_UPG.Length - 1)
        {
            using_crown = true; 
        }
        else
        {
            using_crown = false;
        }

		GR_land=GR_land_nowalls;

        int lgen = _S.PL.get_lvl_general();

        // Training runs without bosses always use the easiest general.
        if (!_S.PL.help.main_game)//если тренировачный без боссов то лёгкий генерал
        {
            lgen = 0;
        }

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

		// The general label is shown only in the main game.
		if(_S.PL.help.main_game)
		{
			_S.ZL.print_general_lable();
		}			

        gen_cur_lifes = gen_lifes;

        if (!_S.LVLS.last_mission)
        {
            _S.LVLS.clear_levels();
            _S.cam_root_s.cam_2_angle(180f);
        }
    }

    void Update()
    {
        // With no lives left, the count is held at 0 and the meteor timer is reset each frame.
        if (gen_cur_lifes < 1)
        {
            gen_cur_lifes = 0;
            _S.LVLS.meteor_wait_timer = 25f;
        }

        // The health display updates only within 49 units of the general and while not paused.
        if (!_S.NUI.pause && _S.POOL.general.transform.position.x + 49f > _S.PL.HeroBikeT.position.x)
        {
            if (!_S.NUI.elements.dead[1].gameObject.active)
            {
                if (gen_cur_lifes > 0)
                {
                    if (!_S.PL.help.mt09_first_start)
                    {
                        _S.NUI.call_plane_girl_str("kiwi_mt09_start", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.shock);
                        _S.PL.help.mt09_first_start = true;
                    }

                    _S.NUI.elements.ene_lifes[0].gameObject.active = true;
                    _S.NUI.elements.ene_lifes[0].status = true;
                }
                else
                {
                    _S.NUI.elements.ene_lifes[0].status = false;
                }

                // Slots 1 to 3 show remaining lives; losing a lit slot presses slot 0 once as
                // feedback.
                for (int i = 1; i < 4; i++)
                {
                    if (i > gen_cur_lifes)
                    {
                        if (_S.NUI.elements.ene_lifes[i].status)
                        {
                            _S.NUI.elements.ene_lifes[0].press_this();
                        }
                        _S.NUI.elements.ene_lifes[i].status = false;
                    }
                    else
                    {
                        _S.NUI.elements.ene_lifes[i].gameObject.active = true;
                        _S.NUI.elements.ene_lifes[i].status = true;
                    }
                }
            }
        }

		if(_S.PL.HeroBikeT)
		{
			// first_loc_x stays 0 until ground is queued, so the general spawns only after the
			// rider passes the first queued segment, 50 units behind.
			if(!first_loc & first_loc_x>0 & _S.PL.HeroBikeT.position.x>first_loc_x)
			{
				first_loc=true;
				_S.PL.Hero_bike.speed_UP=0;
				_S.POOL.general.enabled=true;
				_S.POOL.general._GS=this;
	            _S.POOL.general.transform.position = new Vector3(_S.PL.HeroBikeT.position.x - 50f, 0f, 0);
				_S.POOL.general.restart_general();
				_S.POOL.general.gameObject.active = true;
				_S.POOL.general.steps2attak=steps2attak;
			}
		}


		// Queues one ground piece at a time when the camera nears the built edge.
		if(_S.LVLS.ground_build_x-_S.LVLS.ground_update_offset<_S.cam_root.transform.position.x & _S.LVLS.Load_List.Count==0)
		{
            _S.LVLS.Load_List.Add(GR_land);

            if (first_loc_x < 1)
            {
				first_loc_x=_S.LVLS.ground_build_x-15f;
            }
		}    }
}
