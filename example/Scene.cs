/*
 * The scene and prefabs that the engine's editor would hold: built in code under one inactive root,
 * inspector fields filled (each missing one gets a child named after it), prefabs registered for
 * Resources.Load, then the root is activated. No game rule lives here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The top object of the built scene; Show and Find treat it as invisible and start paths at
    /// its children.
    /// </summary>
    public static GameObject Root { get; private set; }

    /// <summary>
    /// Sizes of the array fields Fill creates, by field name; an array field Fill has to create
    /// needs an entry here, or the lookup throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        { "days", 7 }, { "tag_get", 7 }, { "counts", 4 }, { "text_property_lv", 3 }, { "text_property_count", 3 },
        { "bt_property_up", 3 }, { "bg_tiao_wuqi", 3 }, { "teachs", 6 }, { "stars", 3 }, { "wuqis", 4 },
    };

    // Fields that sit inside another field's object (panels the code shows and hides as a whole).
    private static readonly (Type script, string holder, string fields)[] Inside =
    {
        (typeof(View_main), "view_MeiRiShouYi", "bt_shouYi_get bt_shouYi_get_double text_shoyi_gold"),
        (typeof(View_main), "viewPlane", "text_shot_lv text_atk_lv text_shot_count text_atk_count bt_shot_up bt_atk_up"),
        (typeof(View_main), "viewFuWuQi", "bt_box bt_box_level text_box text_box_level text_box_level_lock text_property_lv"
            + " text_box_levelAbount bt_property_up text_wuqi_price bt_sell scroller group arrow view_bg_wuqi bg_tiao_wuqi sellObj box_level_abount"),
        (typeof(View_main), "text_property_lv", "text_property_count"),
        (typeof(View_main), "sellObj", "text_wuqi_price bt_sell"),
        (typeof(View_main), "box_level_abount", "text_box_levelAbount"),
        (typeof(View_over), "money_get_view", "text_money_count bt_money_get bt_money_close"),
        (typeof(View_money), "obj_first", "bt_close text_first"),
        (typeof(View_money), "obj_normal", "bt_close_ bt_get text_money text_time"),
        (typeof(View_getWuQi), "obj_goods", "icon_goods count_goods"),
        (typeof(View_getWuQi), "obj_box", "boxAnimator"),
        (typeof(View_getWuQi), "obj_wuQi", "stars"),
    };

    /// <summary>
    /// Each type gets a child of Root named after its Name, without namespace, which is how
    /// Get&lt;T&gt; finds it again.
    /// </summary>
    private static readonly Type[] Managers =
    {
        typeof(God), typeof(GameDataManager), typeof(LevelManager), typeof(EnemyManager), typeof(PropManager),
        typeof(PlayerManager), typeof(AudioManager), typeof(EffectManager), typeof(GoldAnimation), typeof(ScorePromptMgr),
        typeof(UmengManager), typeof(ironSourceMgr), typeof(Function.PurchaseManager), typeof(GameSdksManager),
        typeof(UmengAndroidLifeCycleCallBack),
    };

    /// <summary>
    /// Each name is a child that Fill made for a UIMananger field; the paired script is added
    /// there.
    /// </summary>
    private static readonly (string name, Type script)[] Views =
    {
        ("view_main", typeof(View_main)), ("view_game", typeof(View_game)), ("view_over", typeof(View_over)),
        ("view_geWuQi", typeof(View_getWuQi)), ("view_set", typeof(View_set)), ("view_revive", typeof(View_revive)),
        ("view_timeLevel", typeof(View_timeLevel)), ("view_teach", typeof(View_teach)), ("view_teach_bt", typeof(View_teach_bt)),
        ("view_loginReward", typeof(View_loginReward)), ("view_lottery", typeof(View_lottery)), ("view_money", typeof(View_money)),
    };

    /// <summary>
    /// These views get their fields under a child named panel carrying a UIScaleAnimation, not
    /// directly under the view.
    /// </summary>
    private static readonly string[] Popups = { "view_loginReward", "view_lottery", "view_set", "view_money", "view_geWuQi" };

    // Call after EngineHost.Reset().
    public static void Build()
    {
        Root = new GameObject("Scene");
        // Staying inactive while built keeps every added script's Awake and OnEnable from running
        // before its fields are filled; activation at the end starts them together.
        Root.SetActive(false);
        // Prefabs come first because the weapon cell prefab is handed to View_main in BuildUI.
        WuQiCellView cell = BuildPrefabs();

        foreach (Type t in Managers)
        {
            Child(Root.transform, t.Name).AddComponent(t);
        }
        // AudioManager.Awake reads music, so the source has to be assigned before Root is
        // activated.
        var music = Add<AudioSource>(Get<AudioManager>().transform, "Music");
        music.loop = true;
        Get<AudioManager>().music = music;
        var prompts = Get<ScorePromptMgr>();
        prompts.scoreP_cache = Enumerable.Range(0, 5).Select(i =>
        {
            var g = Add<TextMeshPro>(prompts.transform, "TextPrompt" + i).gameObject;
            g.SetActive(false);
            return g.AddComponent<ScorePrompt>();
        }).ToArray();

        var cam = Add<Camera>(Root.transform, "Main Camera");
        cam.orthographic = true;
        // An orthographic size of 9.6 with the camera at the origin shows world y from -9.6 to
        // 9.6; God.Awake later reads the view's corners from Camera.main.
        cam.orthographicSize = 9.6f;
        cam.transform.position = new Vector3(0, 0, -10);

        God god = Get<God>();
        Border(god.BORDER_LEFT, new Vector3(-5.9f, 0), new Vector2(1, 21.2f));
        Border(god.BORDER_RIGHT, new Vector3(5.9f, 0), new Vector2(1, 21.2f));
        // A border 1 unit tall centred at y 10.1 spans 9.6 to 10.6, so its inner edge meets the
        // top of the view; the bottom one mirrors it.
        Border(god.BORDER_UP, new Vector3(0, 10.1f), new Vector2(12.8f, 1));
        Border(god.BORDER_DOWN, new Vector3(0, -10.1f), new Vector2(12.8f, 1));

        BuildUI(cell);
        Root.SetActive(true);
    }

    // The active object at a path as `show` prints it (from the scene root, or from another root by its name).
    public static GameObject Find(string p_path)
    {
        // Looks under Root first; failing that, the first segment names another root and the rest
        // is searched under it, so a bare root name returns that root.
        Transform t = Root.transform.Find(p_path);
        if (t == null)
        {
            int cut = p_path.IndexOf('/');
            string first = cut < 0 ? p_path : p_path.Substring(0, cut);
            GameObject r = EngineHost.Roots.FirstOrDefault(g => g != Root && g.name == first);
            t = r == null ? null : cut < 0 ? r.transform : r.transform.Find(p_path.Substring(cut + 1));
        }
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    private static void BuildUI(WuQiCellView p_cell)
    {
        GameObject uiObj = Child(Root.transform, "UIMananger");
        // A RectTransform goes on first, so Child gives every descendant a RectTransform as well.
        uiObj.AddComponent<RectTransform>();
        var ui = uiObj.AddComponent<UIMananger>();
        // Creates a child for each empty public reference field, giving the view objects the loop
        // below finds by name.
        Fill(ui, ui.transform);

        foreach (var (name, type) in Views)
        {
            Transform view = ui.transform.Find(name);
            Component script = view.gameObject.AddComponent(type);
            if (script is View_main m)
            {
                // Set before Fill, so Fill sees the field as filled and leaves it alone.
                m.cellViewPrefab = p_cell;
            }
            // View_teach_bt is filled at the end, after teach_bts is set, since Fill would
            // otherwise build that array itself and Lengths has no size for it.
            if (!(script is View_teach_bt))
            {
                Fill(script, Popups.Contains(name) ? Add<UIScaleAnimation>(view, "panel").transform : view);
            }
        }
        var main = ui.view_main.GetComponent<View_main>();
        var tabs = Add<ToggleGroup>(main.transform, "tabs");
        tabs.allowSwitchOff = true;
        main.bt_plane.group = tabs;
        main.bt_wuQi.group = tabs;
        var lottery = ui.view_lottery.GetComponent<View_lottery>();
        var teachBt = ui.view_teach_bt.GetComponent<View_teach_bt>();
        // The six buttons, in this order, from the main and lottery views.
        teachBt.teach_bts = new[] { main.bt_plane.transform, main.bt_atk_up.transform, main.bt_wuQi.transform, main.bt_box.transform, main.bt_lottery.transform, lottery.bt_lottery_free.transform };
        Fill(teachBt, teachBt.transform);

        var buffTimer = Add<View_buffTimer>(ui.view_game.transform, "buffTimer");
        buffTimer.buffs = new GameObject[8];
        buffTimer.texts = new Text[8];
        for (int i = 0; i < 8; i++)
        {
            buffTimer.buffs[i] = Child(buffTimer.transform, "buffs_" + i);
            buffTimer.texts[i] = Add<Text>(buffTimer.buffs[i].transform, "texts_" + i);
        }
        foreach (Toggle day in ui.view_loginReward.GetComponent<View_loginReward>().days)
        {
            Add<Text>(day.transform, "Text_count");
        }
        lottery.image_lottery.material = new Material { name = "grey" };
        GameObject[] stars = ui.view_geWuQi.GetComponent<View_getWuQi>().stars;
        for (int i = 0; i < stars.Length; i++)
        {
            // Star i shows i + 1 asterisks: with three stars that is *, ** and ***.
            stars[i].AddComponent<Text>().text = new string('*', i + 1);
        }
        Child(ui.view_over.GetComponent<View_over>().text_timeMoney.transform, "icon");
        var game = ui.view_game.GetComponent<View_game>();
        game.prompt_lastWave.AddComponent<Text>().text = "LAST WAVE";
        game.prompt_boss.AddComponent<Text>().text = "BOSS";

        main.view_MeiRiShouYi.SetActive(false);
        var gold = Get<GoldAnimation>();
        gold.target_mainView = main.text_gold_count.transform;
        gold.target_gameView = ui.view_game.GetComponent<View_game>().text_gold.transform;

        // Only the main and game views start active; the daily panel inside main was hidden just
        // above.
        for (int i = 0; i < ui.transform.childCount; i++)
        {
            GameObject view = ui.transform.GetChild(i).gameObject;
            view.SetActive(view == ui.view_main || view == ui.view_game);
        }
    }

    private static WuQiCellView BuildPrefabs()
    {
        Color[] colors = { Color.white, Color.yellow, new Color(1, 0.5f, 0), Color.red, new Color(0.6f, 0, 1) };
        for (int n = 1; n <= 12; n++)
        {
            // The 000 format pads the number, giving Enemy001 to Enemy012.
            GameObject e = Child(Root.transform, "Enemy" + n.ToString("000"));
            e.AddComponent<Rigidbody2D>();
            Transform p = Add<Animator>(e.transform, "p").transform;
            Transform body = Add<Animator>(p, "body").transform;
            for (int c = 0; c < colors.Length; c++)
            {
                Add<SpriteRenderer>(body, "color" + (c + 1)).color = colors[c];
            }
            Add<Text>(Add<Canvas>(p, "text").transform, "Text");
            Transform ornament = Add<SpriteRenderer>(p, "ornament").transform;
            for (int s = 1; s <= 5; s++)
            {
                var point = Add<CircleCollider2D>(ornament, "startPoint0" + s);
                point.radius = 0.2f;
                // Five points 1.2 units from the ornament's centre, 72 degrees apart: s = 5 turns
                // by 360 and sits straight up at (0, 1.2), s = 1 at about (-1.14, 0.37).
                point.transform.localPosition = Quaternion.Euler(0, 0, 72 * s) * new Vector3(0, 1.2f, 0);
            }
            Add<CircleCollider2D>(e.transform, "warning").radius = 4;
            Add<CircleCollider2D>(e.transform, "Enemy").radius = 1;
            Child(e.transform, "enemy08_bomb_effect").SetActive(false);
            EngineHost.RegisterPrefab("Enemy/" + e.name, e);
        }
        foreach (string n in new[] { "HpLineRender", "BuffLineRender" })
        {
            EngineHost.RegisterPrefab("Enemy/" + n, Add<LineRenderer>(Root.transform, n).gameObject);
        }
        // Ten prop prefabs: Prop001 to Prop008, then PropBox and PropMoney.
        foreach (string n in Enumerable.Range(1, 8).Select(i => "Prop" + i.ToString("000")).Concat(new[] { "PropBox", "PropMoney" }))
        {
            GameObject prop = Add<SpriteRenderer>(Root.transform, n).gameObject;
            prop.AddComponent<CircleCollider2D>().radius = 0.5f;
            prop.AddComponent<Rigidbody2D>();
            EngineHost.RegisterPrefab("Prop/" + n, prop);
        }
        EngineHost.RegisterPrefab("TextPrompt", Add<TextMeshPro>(Root.transform, "TextPrompt").gameObject);

        var bullet = Add<UbhBullet>(Root.transform, "PlayerBullet").gameObject;
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<SpriteRenderer>();
        Add<CircleCollider2D>(bullet.transform, "PlayerBullet").radius = 0.2f;
        EngineHost.RegisterPrefab("Player/PlayerBullet", bullet);
        for (int n = 1; n <= 2; n++)
        {
            // Both players share the PlayerBullet prefab through a gun with one shot at angle 0.
            var player = Add<Player>(Root.transform, "Player" + n);
            player.gameObject.AddComponent<Rigidbody2D>();
            player.uiAnimation = player.gameObject.AddComponent<PlayerUIAnimation>();
            player.hpBody = Add<CircleCollider2D>(player.transform, "PlayerBody").gameObject;
            player.body = Add<SpriteRenderer>(player.hpBody.transform, "body");
            player.shotCtrl = Add<UbhShotCtrl>(player.transform, "gun");
            Aim(player.shotCtrl, 0, typeof(UbhBaseShot), bullet);
            EngineHost.RegisterPrefab("Player/" + player.name, player.gameObject);
        }

        Assembly game = typeof(God).Assembly;
        foreach (int n in new[] { 1, 2, 3, 4, 5, 6, 8, 9 })
        {
            string id = n.ToString("000");
            GameObject shotBullet = null;
            // Weapon 4 gets no bullet prefab; its shots keep a null prefab and its lasers get
            // colliders further down.
            if (n != 4)
            {
                var b = Add<UbhBullet>(Root.transform, "PlayerBullet_WuQiBullet" + id);
                b.m_desDistance = n == 5 || n == 8 || n == 9 ? 6 : 0;
                b.gameObject.AddComponent<Rigidbody2D>();
                // The collider child carries the bullet's own name; radius is 1.5 for weapon 6 and
                // 0.3 for the rest.
                Add<CircleCollider2D>(b.transform, b.name).gameObject.AddComponent<RadiusReset>().radius = n == 6 ? 1.5f : 0.3f;
                // Assembly.GetType gives null for a name with no type, so this extra script is
                // added only where the game defines it.
                Type extra = game.GetType(n == 6 ? "WuQiBullet006" : "WuQi" + id + "_audio");
                if (extra != null)
                {
                    b.gameObject.AddComponent(extra);
                }
                shotBullet = b.gameObject;
                EngineHost.RegisterPrefab("WuQi/" + b.name, shotBullet);
            }
            GameObject w = Child(Root.transform, "WuQi" + id);
            w.AddComponent<Rigidbody2D>();
            // Unlike the extra script, the weapon type itself has to exist for every id in the
            // list.
            var wuQi = (WuQi)w.AddComponent(game.GetType("WuQi" + id));
            if (wuQi is WuQi003 w3)
            {
                w3.m_animator = w.AddComponent<Animator>();
                w3.m_animator.runtimeAnimatorController = new RuntimeAnimatorController
                {
                    animationClips = new[] { new AnimationClip { name = "wuqi003_xiaofeiji", length = 1 } },
                };
            }
            // Fill runs before the loop, because it creates the gun children whose UbhShotCtrl the
            // loop reads.
            Fill(wuQi, w.transform);
            int k = 0;
            foreach (FieldInfo f in wuQi.GetType().GetFields().Where(f => f.FieldType == typeof(UbhShotCtrl)))
            {
                var ctrl = (UbhShotCtrl)f.GetValue(wuQi);
                // WuQi003's guns sit two on each of its turning planes and loop their shots.
                if (wuQi is WuQi003 planes)
                {
                    // With eight guns, k = 0 to 7 gives wuqis indices 0, 1, 2, 3, 0, 1, 2, 3.
                    ctrl.transform.SetParent(planes.wuqis[k % 4], false);
                    ctrl.m_loop = true;
                }
                // The black hole drifts slowly, so it holds what it pulls in.
                Aim(ctrl, wuQi is WuQi003 ? 0 : 90 * (k % 4), n == 5 ? typeof(UbhHomingShot) : typeof(UbhBaseShot), shotBullet).m_bulletSpeed = n == 6 ? 2 : 10;
                k++;
            }
            // GetField gives null when there is no warningRange field and the pattern then fails,
            // so only weapons with one get the radius 4 collider.
            if (wuQi.GetType().GetField("warningRange")?.GetValue(wuQi) is GameObject range)
            {
                range.AddComponent<CircleCollider2D>().radius = 4;
            }
            if (wuQi is WuQi004 w4)
            {
                // Turned by 180, the second laser points opposite the first; each 1 by 20 box sits
                // at local y 10, covering 0 to 20 along its laser.
                w4.jiGuang1.transform.localEulerAngles = new Vector3(0, 0, 180);
                foreach (GameObject laser in new[] { w4.jiGuang, w4.jiGuang1 })
                {
                    var box = Add<BoxCollider2D>(laser.transform, "PlayerBullet_WuQiBullet004");
                    box.size = new Vector2(1, 20);
                    box.transform.localPosition = new Vector3(0, 10, 0);
                }
            }
            EngineHost.RegisterPrefab("WuQi/" + w.name, w);
        }

        var cell = Add<WuQiCellView>(Root.transform, "WuQiCellView");
        Fill(cell, cell.transform);
        cell.newTag.AddComponent<Text>().text = "NEW";
        foreach (GameObject star in cell.stars)
        {
            star.AddComponent<Text>().text = "*";
        }
        EngineHost.RegisterPrefab("WuQiCellView", cell.gameObject);
        return cell;
    }

    // Every public reference field of a game script that is still empty gets a child named after it.
    private static void Fill(Component p_script, Transform p_under)
    {
        foreach (FieldInfo f in p_script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            bool reference = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            // A field that already holds a value is kept, which is how callers pre-set fields
            // before calling Fill.
            if (!reference || f.GetValue(p_script) != null || f.Name == "followtarget")
            {
                continue;
            }
            // Fields starting with text_level_ get an extra parent named without text_:
            // text_level_x goes under a child level_x.
            Transform under = f.Name.StartsWith("text_level_") ? Child(p_under, f.Name.Substring(5)).transform : p_under;
            if (f.FieldType.IsArray)
            {
                // Elements are named field_0, field_1 and so on, e.g. stars_0 to stars_2 for three
                // stars.
                Array a = Array.CreateInstance(t, Lengths[f.Name]);
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(Make(t, under, f.Name + "_" + i), i);
                }
                f.SetValue(p_script, a);
            }
            else
            {
                f.SetValue(p_script, Make(t, under, f.Name));
            }
        }
        // Then the fields listed in Inside move under their holder's object; with an array holder,
        // element i goes under holder element i, so text_property_count_1 ends under
        // text_property_lv_1.
        foreach (var (script, holder, fields) in Inside.Where(g => g.script == p_script.GetType()))
        {
            object h = script.GetField(holder).GetValue(p_script);
            foreach (string name in fields.Split(' '))
            {
                object v = script.GetField(name).GetValue(p_script);
                // A single value is wrapped in a one-element array so both cases share the loop.
                Array items = v as Array ?? new[] { v };
                for (int i = 0; i < items.Length; i++)
                {
                    // SetParent with false keeps local position, rotation and scale.
                    Tr(items.GetValue(i)).SetParent(Tr(h is Array a ? a.GetValue(i) : h), false);
                }
            }
        }
    }

    private static object Make(Type p_type, Transform p_parent, string p_name)
    {
        // The child is named after the field; for GameObject and Transform fields the child itself
        // is the value.
        GameObject go = Child(p_parent, p_name);
        if (p_type == typeof(GameObject))
        {
            return go;
        }
        if (p_type == typeof(Transform))
        {
            return go.transform;
        }
        if (p_type == typeof(gold_bar_animation))
        {
            go.AddComponent<Image>();
        }
        // Reuses a component of the requested type if the object already has one, else adds it.
        Component c = go.GetComponent(p_type) ?? go.AddComponent(p_type);
        if (c is WuQiIcon)
        {
            Add<Image>(go.transform, "Image");
        }
        // Scripts from the game's own assembly are filled in turn, so nested game scripts get
        // their own children; engine components are not.
        if (p_type.Assembly == typeof(God).Assembly)
        {
            Fill(c, go.transform);
        }
        if (c is Button_upgrade b)
        {
            // obj_max was created by the nested Fill just above.
            b.obj_max.AddComponent<Text>().text = "MAX";
        }
        return c;
    }

    /// <summary>
    /// Under a RectTransform parent the child gets a RectTransform too, so a UI tree stays
    /// rect-based once its top has one.
    /// </summary>
    private static GameObject Child(Transform p_parent, string p_name)
    {
        var go = new GameObject(p_name);
        go.transform.SetParent(p_parent, false);
        if (p_parent is RectTransform)
        {
            go.AddComponent<RectTransform>();
        }
        return go;
    }

    private static T Add<T>(Transform p_parent, string p_name) where T : Component
    {
        return Child(p_parent, p_name).AddComponent<T>();
    }

    private static T Get<T>() where T : Component
    {
        // Relies on the manager children being named after their types.
        return Root.transform.Find(typeof(T).Name).GetComponent<T>();
    }

    private static Transform Tr(object p_item)
    {
        return (p_item as Component)?.transform ?? ((GameObject)p_item).transform;
    }

    private static void Border(string p_name, Vector3 p_pos, Vector2 p_size)
    {
        var box = Add<BoxCollider2D>(Root.transform, p_name);
        box.size = p_size;
        box.transform.position = p_pos;
        box.gameObject.AddComponent<Border>();
    }

    private static UbhBaseShot Aim(UbhShotCtrl p_ctrl, float p_z, Type p_shot, GameObject p_bullet)
    {
        // Sets the gun's z rotation, hangs one shot of the given type under it aimed at the bullet
        // prefab, and adds it to the shot list; returned so callers can set its speed.
        p_ctrl.transform.localEulerAngles = new Vector3(0, 0, p_z);
        var shot = (UbhBaseShot)Child(p_ctrl.transform, "shot").AddComponent(p_shot);
        shot.m_bulletPrefab = p_bullet;
        p_ctrl.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot });
        return shot;
    }
}
