/*
 * Runs a skin shop. load_shop builds one text row per entry of GameState.Player.skins_SHOP,
 * set_shop colours the rows and scrolls to the equipped skin, and Update snaps the list a row at a
 * time, moving selected_skin and calling reload_preview_skin to spawn a rotatable preview and
 * switch the accept, back and lock panels. selected_skin is 1-based after set_shop, so it maps to
 * skins_SHOP[selected_skin - 1]. Row colour doubles as state: red above 0.9 means owned and not
 * equipped, below 0.55 means locked. For locked skins, reward_progressor and update_progressor
 * fill a heroism bar, and filling it calls newchar_progressor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NUI_shop : MonoBehaviour
{

    public Transform content;
    public Transform cur_skin;
    public Transform _SR_controller;
    public Transform shop_skins;
    public ScrollRect _SR;
    public ScrollRect _PREV_SR;
    public NUI_elements accept_btn;
    public NUI_elements back_btn;
    public NUI_elements crown_lock;
    public NUI_elements crown_lock_crown;
    public NUI_elements crown_lock_progress;
    public NUI_elements crown_lock_add_btn;
    public get_string crown_lock_progress_lable;
    public MeshRenderer MR;
    public MeshRenderer MR_mask;
    /// <summary>
    /// Seconds left on a tap-driven selection; while positive, Update does not step selected_skin
    /// from the list position.
    /// </summary>
    public float select_hold = 0;
    private bool loaded;
    /// <summary>
    /// Score the bar shows or animates toward; old_score is where the current fill animation starts
    /// and max_score is the current heroism level's score_need.
    /// </summary>
    private float lerp_score = 0;
    private float old_score = 0;
    private float max_score = 0;
    /// <summary>
    /// 0 to 1 fade of the mask, which previews where the next reward would put the bar.
    /// </summary>
    private float lerp_add_progress = 0;

    /// <summary>
    /// Height of one row; every row position and snap threshold is a multiple of it.
    /// </summary>
    float skin_txt_size = 60;
    public GameObject op_preview;
    /// <summary>
    /// When it is 0 or above the row count, reload_preview_skin spawns no preview.
    /// </summary>
    public int selected_skin = 1;
    /// <summary>
    /// Fill animation progress: reward_progressor sets it to 0 and update_progressor raises it to
    /// 1.
    /// </summary>
    float lerp = 1;

    /// <summary>
    /// Destroys the preview and every row. loaded stays true, so a later load_shop does not
    /// recreate the rows.
    /// </summary>
    public void clear_shop()
    {
        if (cur_skin)
        {
            Destroy(cur_skin.gameObject);
        }

        foreach (Transform T in shop_skins)
        {
            Destroy(T.gameObject);
        }
    }

    public void reset_shop()
    {
        // Rows must exist first, because set_shop reaches them by GetChild(i).
        load_shop();
        set_shop();
    }

    public void set_shop()
    {
        int tmp_start_from = 0;
        // A pending new-NPC skin is unlocked before the loop so that its row is coloured as owned,
        // and it replaces the equipped skin as the selection.
        if (GameState.Levels.start_from_new_npc)
        {
            GameState.Player.skins_SHOP[GameState.Levels.start_from_race_npc].status = true;
            tmp_start_from = GameState.Levels.start_from_race_npc;
        }

        for (int i = 0; i < GameState.Player.skins_SHOP.Count; i++)
        {
            if (GameState.Player.skins_SHOP[i].status)
            {
                if (GameState.Player.current_skin == GameState.Player.skins_SHOP[i].GO)
                {
                    // This orange keeps red below 0.9, so reload_preview_skin shows no accept
                    // button for the equipped skin; owned white skins get one.
                    shop_skins.transform.GetChild(i).GetComponent<Text>().color = new Color(0.898f, 0.341f, 0.156f);
                    selected_skin = i;
                }
                else
                {
                    shop_skins.transform.GetChild(i).GetComponent<Text>().color = Color.white;
                }

                if (GameState.Levels.start_from_new_npc)
                {
                    selected_skin = tmp_start_from;
                }
            }
            else
            {
                shop_skins.transform.GetChild(i).GetComponent<Text>().color = Color.white * 0.5f;
            }
        }

        // The flag is cleared and saved so that the unlock happens once.
        if (GameState.Levels.start_from_new_npc)
        {
            GameState.Levels.start_from_new_npc = false;
            GameState.SaveLoad.save_start_from();
            GameState.SaveLoad.save_shop();
        }

        // Here selected_skin is still 0-based. With 5 rows, index 0 gives 0 - 150 + 30 = -120 and
        // index 4 gives 120, so each row is 60 units of list y.
        float toLocalPos = selected_skin * skin_txt_size - shop_skins.transform.childCount * skin_txt_size * 0.5f + skin_txt_size * 0.5f;

        shop_skins.transform.localPosition = new Vector3(0, toLocalPos, 0);

        // With accept_btn.status false, reload_preview_skin does not run its swap from accept to
        // back on the first preview.
        accept_btn.status = false;
        crown_lock.status = false;
        crown_lock_crown.status = false;

        // Converts the index to 1-based for the rest of the class.
        selected_skin++;

        reload_preview_skin();
    }

    /// <summary>
    /// Runs once per component. With 5 skins, startPos is -120, so rows sit at y 120, 60, 0, -60
    /// and -120, and the list height is 4 * 60 + 650 = 890.
    /// </summary>
    public void load_shop()
    {
        if (loaded == false)
        {
            loaded = true;
            float startPos = GameState.Player.skins_SHOP.Count * skin_txt_size * -0.5f + skin_txt_size * 0.5f;
            float localPos_Y = 0;

            shop_skins.GetComponent<RectTransform>().sizeDelta = new Vector2(270, ((GameState.Player.skins_SHOP.Count - 1) * skin_txt_size) + (50) + ((600) - 00));

            foreach (player._skin TS in GameState.Player.skins_SHOP)
            {
                GameObject GO = Instantiate(GameState.InstanceContent.UI.skin_name, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                GO.transform.parent = shop_skins;
                GO.transform.localEulerAngles = new Vector3(0, 0, 0);
                GO.transform.localPosition = new Vector3(0, -startPos - localPos_Y, 0);
                GO.transform.localScale = new Vector3(1, 1, 1);

                List<string> lis = new List<string>();

                lis.Add(TS.GO.name);
                // The skin object's name is the row's only get_string ID.
                GO.GetComponent<get_string>().set_ID(lis);

                localPos_Y += skin_txt_size;
            }
        }
    }
    /// <summary>
    /// The horizontal scroll controller's x is used as negated yaw in degrees. It is wrapped by
    /// 7200, which is 20 full turns, so the value stays bounded and the angle is unchanged.
    /// </summary>
    void LateUpdate()
    {
        if (cur_skin)
        {
            cur_skin.transform.localEulerAngles = new Vector3(0, -_SR_controller.localPosition.x, 0);

            if (_SR_controller.localPosition.x > 7200)
            {
                _SR_controller.localPosition = new Vector3(_SR_controller.localPosition.x - 7200, 0, 0);
            }
            if (_SR_controller.localPosition.x < -7200)
            {
                _SR_controller.localPosition = new Vector3(_SR_controller.localPosition.x + 7200, 0, 0);
            }
        }
    }

    /// <summary>
    /// Equips the centred skin, rebuilds the hero and saves; it does nothing while the shop object
    /// is inactive.
    /// </summary>
    public void select_this()
    {
        if (GameState.MenuUi.shop.active)
        {
            GameState.Player.current_skin = GameState.Player.skins_SHOP[selected_skin - 1].GO;
            GameState.Player.reload_hero();
            GameState.SaveLoad.save_shop();
        }
    }

    void reload_preview_skin()
    {
        GameState.Audio.play(GameState.Audio.WOF.click);
        crown_lock.status = false;
        crown_lock_crown.status = false;
        crown_lock_progress.status = false;
        crown_lock_add_btn.status = false;
        // Guards the 1-based index against the row count; outside that range only the promo update
        // at the end runs.
        if (selected_skin > 0 & selected_skin <= shop_skins.childCount)
        {
            if (cur_skin)
            {
                Destroy(cur_skin.gameObject);
            }

            player._skin SKIN = GameState.Player.skins_SHOP[selected_skin - 1];

            GameObject GO = Instantiate(SKIN.shop_skin_GO, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            GO.transform.parent = content;
            GO.transform.localPosition = new Vector3(0, 0, 0);
            GO.transform.localEulerAngles = new Vector3(0, 0, 0);
            GO.transform.localScale = new Vector3(1, 1, 1);

            cur_skin = GO.transform;

            // This local hides the MR field: the outline goes on the preview's material, while the
            // progressor methods use the field.
            MeshRenderer MR = cur_skin.GetComponent<MeshRenderer>();

            Color C = shop_skins.transform.GetChild(selected_skin - 1).GetComponent<Text>().color;

            // An owned, unequipped row shows accept; every other row shows back. When the other
            // button was up, its status and phase are cleared, so only one keeps status true.
            if (C.r > 0.9f)
            {
                accept_btn.status = true;
                accept_btn.gameObject.active = true;

                if (back_btn.status)
                {
                    accept_btn.phase = 1;
                    accept_btn.press_this();
                    back_btn.phase = 0;
                    back_btn.status = false;
                }
            }
            else
            {
                back_btn.status = true;
                back_btn.gameObject.active = true;

                if (accept_btn.status)
                {
                    back_btn.phase = 1;
                    back_btn.press_this();
                    accept_btn.phase = 0;
                    accept_btn.status = false;
                }
            }

            // Locked skin. With enough crowns, crown_lock opens and the bar is prepared unless
            // start_from_race is set; otherwise crown_lock_crown shows owned over needed crowns,
            // such as "3/5".
            if (C.r < 0.55f)
            {
                MR.material.SetFloat("_Outline", 0.02f * 0.9f);
                if (SKIN.crowns <= quavevan.decod(GameState.Player.crown_count))
                {
                    // On first showing the object is only activated; if it is already active, it
                    // gets press_this instead.
                    if (crown_lock.gameObject.active == false)
                    {
                        crown_lock.gameObject.active = true;
                    }
                    else
                    {
                        crown_lock.press_this();
                    }
                    crown_lock.status = true;

                    if (GameState.Levels.start_from_race == false)
                        prepare_progressor();
                }
                else
                {
                    crown_lock_crown.transform.GetChild(0).GetComponent<Text>().text = quavevan.decod(GameState.Player.crown_count).ToString() + "/" + SKIN.crowns.ToString(); ;
                    if (crown_lock_crown.gameObject.active == false)
                    {
                        crown_lock_crown.gameObject.active = true;
                    }
                    else
                    {
                        crown_lock_crown.press_this();
                    }
                    crown_lock_crown.status = true;
                }
            }
            else
            {
                MR.material.SetFloat("_Outline", 0);
            }
            // Every new preview restarts its scroll at the left with a velocity of 500.
            _PREV_SR.horizontalNormalizedPosition = 0;
            _PREV_SR.velocity = new Vector2(500, 0);
        }

        // The promo has its own bounds check against skins_SHOP.
        if (selected_skin > 0 && selected_skin <= GameState.Player.skins_SHOP.Count)
            GameState.Player.skin_promo.set_skin(GameState.Player.skins_SHOP[selected_skin - 1]);
    }

    //********************** progressor

    void prepare_progressor()
    {
        // Starts both bar textures at the saved total score as a fraction of score_need, times
        // -10; for example, 300 of 1200 gives an x offset of -2.5. The main texture uses y 0.5 and
        // the mask uses y 0.
        lerp_score = quavevan.decod(GameState.Player.total_score);
        max_score = GameState.Player.heroism[GameState.Player.get_cur_heroism_score()].score_need;
        MR.material.SetTextureOffset("_MainTex", new Vector2(lerp_score / max_score * -10, 0.5f));
        MR_mask.material.SetTextureOffset("_MainTex", new Vector2(lerp_score / max_score * -10, 0));

        if (crown_lock_progress.gameObject.active == false)
        {
            crown_lock_progress.gameObject.active = true;
            crown_lock_add_btn.gameObject.active = true;
        }
        crown_lock_progress.status = true;
        crown_lock_add_btn.status = true;

        List<string> lis = new List<string>();

        lis.Add("HEROISM");
        lis.Add("$  ");
        lis.Add("lvl_lable");
        // The current score level is appended as the fourth label ID.
        lis.Add("$" + quavevan.decod(GameState.Player.score_lvl).ToString());

        crown_lock_progress_lable.set_ID(lis);
        lerp_add_progress = 0;
    }
    void update_progressor()
    {
        // Runs only while the progress panel's phase is above 0.5. After a reward, while lerp < 1,
        // the main bar moves from old_score to lerp_score in a third of a second and the screen
        // blocker is on. Otherwise the mask fades toward the score the next reward would give.
        if (crown_lock_progress.status)
        {
            if (crown_lock_progress.phase > 0.5f && lerp < 1)
            {
                lerp = Mathf.Clamp01(lerp + Time.unscaledDeltaTime * 3);
                MR.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Lerp(old_score / max_score, lerp_score / max_score, lerp) * -10, 0.5f));

                // A fill that ends exactly at max_score completes the level.
                if (lerp == 1 && lerp_score == max_score)
                {
                    newchar_progressor();
                }

                // Turned off on the frame lerp reaches 1.
                GameState.POOL.temp_block_screen.active = lerp < 1 ? true : false;
            }
            else if (crown_lock_progress.phase > 0.5f)
            {
                lerp_add_progress = Mathf.Clamp01(lerp_add_progress + Time.unscaledDeltaTime * 3);

                float score_to_set = Mathf.Clamp(lerp_score + GameState.Player.heroism[GameState.Player.get_cur_heroism_score()].score4add, 0, max_score);

                // Scores within 50 of the goal snap to it; for example, max 1000, score 900 and
                // add 80 give 980, and 980 + 50 > 1000 gives 1000.
                if (score_to_set + 50 > max_score) score_to_set = max_score;

                float score4show = Mathf.Lerp(lerp_score, score_to_set, lerp_add_progress);

                MR_mask.material.SetTextureOffset("_MainTex",
                                                  new Vector2(score4show / max_score * -10, 0));
            }
        }
    }

    /// <summary>
    /// Commits one reward using the same clamp and snap as the mask preview, so the bar lands where
    /// the preview showed. The score is saved only when it is below max; at max, newchar_progressor
    /// later resets it. Setting lerp to 0 starts the fill animation.
    /// </summary>
    public void reward_progressor()
    {
        print("reward_progressor");
        old_score = lerp_score;
        float score_to_set = Mathf.Clamp(lerp_score + GameState.Player.heroism[GameState.Player.get_cur_heroism_score()].score4add, 0, max_score);

        if (score_to_set + 50 > max_score)
            score_to_set = max_score;
        lerp_score = score_to_set;
        if (lerp_score < max_score)
        {
            GameState.Player.total_score = quavevan.cod(Mathf.RoundToInt(lerp_score));
            GameState.SaveLoad.save_score_lvl();
        }
        lerp_add_progress = 0;
        lerp = 0;
    }

    /// <summary>
    /// Finishes a heroism level. It raises score_lvl, zeroes total_score and marks the current skin
    /// as the race opponent, then saves, closes the shop and opens the crown screen and the dead[3]
    /// panel with a fresh preview of that skin.
    /// </summary>
    void newchar_progressor()
    {
        crown_lock_progress.press_this();
        GameState.Audio.play(GameState.Audio.SPECIAL.take_airbox);
        lerp_score = max_score;
        GameState.Player.score_lvl++;

        GameState.Player.total_score = quavevan.cod(0);

        GameState.SaveLoad.save_score_lvl();

        GameState.Levels.start_from_race = true;
        // 0-based, the same index set_shop uses into skins_SHOP.
        GameState.Levels.start_from_race_npc = selected_skin - 1;
        GameState.SaveLoad.save_opponent();
        GameState.SaveLoad.save_start_from();

        GameState.MenuUi.elements_close_all();
        GameState.MenuUi.shop.active = false;
        GameState.MenuUi.elements.crown_screen[0].gameObject.active = true;
        GameState.MenuUi.elements.crown_screen[0].status = true;

        GameState.MenuUi.elements.dead[3].gameObject.active = true;
        GameState.MenuUi.elements.dead[3].status = true;

        // Earlier previews under the panel's first child are removed before the new one is added.
        foreach (Transform TT in GameState.MenuUi.elements.dead[3].transform.GetChild(0))
        {
            Destroy(TT.gameObject);
        }

        op_preview = Instantiate(GameState.Player.skins_SHOP[GameState.Levels.start_from_race_npc].shop_skin_GO, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        op_preview.transform.parent = GameState.MenuUi.elements.dead[3].transform.GetChild(0);
        op_preview.transform.localPosition = new Vector3(0, 0, 0);
        op_preview.transform.localEulerAngles = new Vector3(0, 309, 0);
        op_preview.transform.localScale = new Vector3(1, 1, 1);

        MeshRenderer MR = op_preview.GetComponent<MeshRenderer>();

        MR.material.SetFloat("_Outline", 0);


        List<string> lis = new List<string>();
        GameState.Audio.play(GameState.Audio.BIKE.speed_up);
        lis.Add("PG_new_opp");
        GameState.MenuUi.call_plane_girl(lis, NUI_menu._plane_girl_mode.new_skin_chalange, NUI_kiwi._Atype.smile);
    }


    void Update()
    {
        update_progressor();
        // Target list y for the 1-based selection; it is the set_shop formula with the index
        // shifted back by one.
        float toLocalPos = (selected_skin - 1) * skin_txt_size - shop_skins.transform.childCount * skin_txt_size * 0.5f + skin_txt_size * 0.5f;

        float local_position = shop_skins.localPosition.y;
        // This local hides the preview Transform field and holds the selection from before this
        // frame's stepping.
        int cur_skin = selected_skin;

        if (select_hold > 0)
        {
            select_hold -= Time.unscaledDeltaTime;
            // A tap hold ends when it times out or when the list comes within half a row of its
            // target.
            if (select_hold <= 0 || Mathf.Abs(toLocalPos - local_position) < skin_txt_size * 0.5f)
            {
                select_hold = 0;
                reload_preview_skin();
            }
        }

        // While not holding, a list more than half a row off its target moves the selection one
        // row per frame.
        if (select_hold == 0)
        {
            if (local_position < toLocalPos - skin_txt_size * 0.5f)
            {
                selected_skin--;
            }

            if (local_position > toLocalPos + skin_txt_size * 0.5f)
            {
                selected_skin++;
            }
        }

        // An unchanged selection pulls the list toward its target; 20 units off gives a velocity
        // of 500. A changed selection stops the list and reloads the preview.
        if (cur_skin == selected_skin)
        {
            float step = local_position - toLocalPos;

            _SR.velocity = new Vector2(0, -step * 25);
        }
        else
        {
            _SR.velocity = new Vector2(0, 0);
            reload_preview_skin();
        }
    }
}
