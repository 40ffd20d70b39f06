/*
 * A plane: fires its bullets upward while shooting, follows a held finger during a level (the
 * player's plane) or flies beside the player while the summon lasts (the helper plane), dies on
 * touching an enemy body and can be revived with a short untouchable time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class Player : MonoBehaviour
{
    /// <summary>
    /// In the code here hp is only ever 1 (alive) or 0 (dead). Awake, SetShot(true) and Revive set
    /// it to 1, and BodyTriggerEnter sets it to 0.
    /// </summary>
    public int hp;
    /// <summary>
    /// Its trigger enters are relayed through Trigger2DEventListener to BodyTriggerEnter, so only
    /// this child's collider can kill the plane.
    /// </summary>
    public GameObject hpBody;
    public PlayerUIAnimation uiAnimation;
    public UbhShotCtrl shotCtrl;
    public SpriteRenderer body;

    private float _speed = 30f;
    private float _shotInterval = 0.1f;
    private bool _shooting;
    private bool _untouchable;
    private bool _dragging;
    private Vector3 _dragOffset;
    /// <summary>
    /// The helper heads for the player's position shifted 1.5 left and 1 down.
    /// </summary>
    private Vector3 _helperOffset = new Vector3(-1.5f, -1f, 0f);
    /// <summary>
    /// Each enemy counts once, because AddSpeedLimit checks Contains; while at least one is listed,
    /// finger following runs at half speed.
    /// </summary>
    private List<Enemy> _speedLimits = new List<Enemy>();

    void Awake()
    {
        hp = 1;
        Trigger2DEventListener.Get(hpBody).mTriggerEnter += BodyTriggerEnter;
    }

    void Update()
    {
        // The player's plane only follows the finger. Its firing is switched from outside through
        // PlayerManager.SetShot, never from here.
        if (PlayerManager.Instance.player == this)
        {
            FollowFinger();
            return;
        }
        // The helper fires and follows only while a level runs and the summon prop is held.
        // Comparing with _shooting means SetShot runs once on each change, not every frame.
        bool helping = LevelManager.Instance.leveling && PropManager.Instance.ContainProp(PropType.ZhaoHuanDuiYou);
        if (helping)
        {
            transform.position = Vector3.MoveTowards(transform.position, PlayerManager.Instance.player.transform.position + _helperOffset, _speed * Time.deltaTime);
        }
        if (helping != _shooting)
        {
            SetShot(helping);
        }
    }

    private void FollowFinger()
    {
        // Each of these cases clears _dragging, so the next press measures a fresh offset.
        if (!LevelManager.Instance.leveling || hp <= 0 || !Input.GetMouseButton(0))
        {
            _dragging = false;
            return;
        }
        Vector3 finger = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Keeping the plane's own z means MoveTowards moves it only in x and y.
        finger.z = transform.position.z;
        if (!_dragging)
        {
            _dragging = true;
            // The offset is taken at the first touch, so the plane keeps its distance from the
            // finger and does not jump under it. Example: plane at (0,-3) and finger down at
            // (1,-5) give offset (-1,2).
            _dragOffset = transform.position - finger;
        }
        Vector3 target = finger + _dragOffset;
        target.x = Mathf.Clamp(target.x, God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x);
        target.y = Mathf.Clamp(target.y, God.Instance.MIN_WORLD.y, God.Instance.MAX_WORLD.y);
        // The step is capped at 30 units per second, or 15 while any speed limit is listed. At 60
        // fps that is 0.5 or 0.25 units per frame.
        transform.position = Vector3.MoveTowards(transform.position, target, _speed * (_speedLimits.Count > 0 ? 0.5f : 1f) * Time.deltaTime);
    }

    private void BodyTriggerEnter(Collider2D p_other)
    {
        // The enemy is matched by its collider's object name. The hp check makes HitPlayer run
        // once per death. The helper plane and a plane that was just revived ignore the hit.
        if (p_other.name == "Enemy" && PlayerManager.Instance.player == this && LevelManager.Instance.leveling && hp > 0 && !_untouchable)
        {
            hp = 0;
            LevelManager.Instance.HitPlayer();
        }
    }

    public void SetShot(bool p_shot)
    {
        _shooting = p_shot;
        // This stops any running Shot loop, so two calls with true never fire twice as fast. It
        // does not cancel the Invoke started by Revive.
        StopAllCoroutines();
        if (p_shot)
        {
            // A plane that starts firing (level start, revive) is alive.
            hp = 1;
            RefreshShotSpeed();
            StartCoroutine(Shot());
        }
    }

    IEnumerator Shot()
    {
        while (true)
        {
            shotCtrl.StartShotRoutine();
            // WaitForSeconds uses scaled time, so firing halts while timeScale is 0. The interval
            // is read again on every pass, so RefreshShotSpeed takes effect on the next shot.
            yield return new WaitForSeconds(_shotInterval);
        }
    }

    public void RefreshShotSpeed()
    {
        float shotSpeed = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV).shotSpeed;
        // Example: shotSpeed 2 gives 1/20 = 0.05 s, and 0.025 s when fanBei_count_shotSpeed is
        // exactly 1.
        _shotInterval = 1f / (shotSpeed * 10f) / (PropManager.Instance.fanBei_count_shotSpeed == 1 ? 2f : 1f);
    }

    public void RefreshBulletColor()
    {
        GameObject prefab = shotCtrl.m_shotList[0].m_shotObj.m_bulletPrefab;
        Color color = Color.white;
        // HuoLi_QiangHua wins when both props are held.
        if (PropManager.Instance.ContainProp(PropType.HuoLi_QiangHua))
        {
            color = Color.red;
        }
        else if (PropManager.Instance.ContainProp(PropType.DianShiChengJin))
        {
            color = Color.yellow;
        }
        prefab.GetComponent<SpriteRenderer>().color = color;
        // Bullets made earlier wait in the plug-in's pool as clones and keep their own colour.
        Transform pool = UbhObjectPool.instance.transform;
        for (int i = 0; i < pool.childCount; i++)
        {
            // Instantiate names copies of the prefab with the "(Clone)" suffix, so only this
            // prefab's pooled bullets match.
            if (pool.GetChild(i).name == prefab.name + "(Clone)")
            {
                pool.GetChild(i).GetComponent<SpriteRenderer>().color = color;
            }
        }
    }

    public void AddSpeedLimit(Enemy p_enemy)
    {
        if (!_speedLimits.Contains(p_enemy))
        {
            _speedLimits.Add(p_enemy);
        }
    }

    public void RemoveSpeedLimit(Enemy p_enemy)
    {
        _speedLimits.Remove(p_enemy);
    }

    public void SetHitAnimation(bool p_hit)
    {
        body.color = p_hit ? Color.red : Color.white;
    }

    public void Revive()
    {
        hp = 1;
        _untouchable = true;
        // The plane is untouchable for 3 seconds of scaled time. Revive does not start firing;
        // that is left to SetShot.
        Invoke("EndReviveEffect", 3f);
    }

    public void EndReviveEffect()
    {
        _untouchable = false;
    }
}
