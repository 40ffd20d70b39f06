/*
 * Runs one pooled enemy from spawn to death. Set configures it by type and size level, and on
 * first use caches its child transforms and hooks trigger listeners. Update then moves, bounces
 * and rotates it, or pins it to a star point of another enemy. Trigger callbacks from its body,
 * warning ring and star points apply bullet damage, track neighbours and the player, and attach
 * other enemies. Hurt lowers HP through SetHp, which refreshes the label and colour tier. At zero
 * HP it splits into smaller copies or drops gold, plays effects, may spawn props and hands itself
 * back to EnemyManager.Recycle; OnDisable then stops coroutines and clears per-life state for
 * reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BigNumber;

public class Enemy : MonoBehaviourBase
{
    /// <summary>
    /// Substring that marks player bullets; because it also contains "Player", warning checks must
    /// exclude it before testing for the player body.
    /// </summary>
    public const string NAME_PLAYER_BULLET = "PlayerBullet";

    private EnemyType _type;
    /// <summary>
    /// Current HP, shown on the label and compared against multiples of player attack to pick the
    /// colour tier.
    /// </summary>
    private BigInteger _hp;
    /// <summary>
    /// HP given at Set; heal amounts and the HP of split children are fractions of it, not of
    /// current HP.
    /// </summary>
    private BigInteger _maxHp;
    /// <summary>
    /// Size level 1 to 5 as handled in Set; it drops by one each time the enemy splits.
    /// </summary>
    private int _bigLv;
    /// <summary>
    /// Colour tier 1 to 5, used as tier minus one to index _bodys; Set resets it to 0 so the first
    /// SetHp always applies a colour.
    /// </summary>
    private int _colorLv;
    /// <summary>
    /// Speed after size scaling; hit slowdown and its restore in DisAnimator are computed from it.
    /// </summary>
    private float _moveSpeedRecord;
    /// <summary>
    /// Per-frame rotation speed of the ornament.
    /// </summary>
    private float _rotSpeedA;
    /// <summary>
    /// Per-frame rotation speed of the body; zero skips body rotation.
    /// </summary>
    private float _rotSpeedB;
    private Animator _animator;
    private Animator _animator_skill;
    private Text _text;
    private Transform _bodyP;
    private Transform _ornament;
    private Transform _warning;
    /// <summary>
    /// Radius of the warning ring's collider, passed to the line effects drawn to neighbours or the
    /// player.
    /// </summary>
    private float _warningDistance;
    private Transform _bodyCollider;
    private Transform _objP;
    private Transform _bomb_self;
    private Transform _startPoint01;
    private Transform _startPoint02;
    private Transform _startPoint03;
    private Transform _startPoint04;
    private Transform _startPoint05;
    /// <summary>
    /// Star point this enemy is pinned to while it is parented to an Enemy09.
    /// </summary>
    public Transform followTarget;
    /// <summary>
    /// When set, Update steers straight toward this transform; Set clears it.
    /// </summary>
    public Transform blackHole;
    /// <summary>
    /// Becomes true two seconds after an Enemy09 spawns and gates ConnectEnemy.
    /// </summary>
    private bool _starEnable;

    private Player _player;

    /// <summary>
    /// Scale chosen by Set; CheckProp_big multiplies from this base so repeated prop events never
    /// compound.
    /// </summary>
    private float _bigRecord;
    private float _moveSpeed = 7f;
    /// <summary>
    /// Movement multiplier used in Update; Set resets it to 1.
    /// </summary>
    public float speedLimit_hurt = 1f;
    public float rotSpeedA = 50;
    public float rotSpeedB = 50;
    private Vector3 _direction = Vector3.zero;

    /// <summary>
    /// Camera shake amount played on death.
    /// </summary>
    private Vector3 _shakeValue = new Vector3(0.05f, 0.05f, 0.05f);

    /// <summary>
    /// Children of the body object, one sprite per colour tier in child order.
    /// </summary>
    private List<Transform> _bodys = new List<Transform>();
    /// <summary>
    /// Enemies currently inside the warning ring; Enemy02 heals them.
    /// </summary>
    private List<Enemy> _warningEnemy = new List<Enemy>();
    /// <summary>
    /// Enemies this Enemy09 has attached to its star points; they are detached on death.
    /// </summary>
    private List<Enemy> _enemys_connect = new List<Enemy>();

    /// <summary>
    /// Backward loop index for Enemy02HpRecycle.
    /// </summary>
    private int _tempI;
    /// <summary>
    /// While true Update does not translate; a "009" hit sets it for half a second.
    /// </summary>
    private bool _moveStop;
    /// <summary>
    /// While true Update moves along _direction_moveTemptation instead of _direction; a "008" hit
    /// sets it for one second.
    /// </summary>
    private bool _moveTemptation;
    private Vector3 _direction_moveTemptation = Vector3.zero;

    /// <summary>
    /// Body collider cached while pinned to a star point; its radius sets the pin offset, and the
    /// cache is dropped when the enemy is unparented.
    /// </summary>
    CircleCollider2D _followCollider;

    /// <summary>
    /// Scratch values saved by the Enemy03 and Enemy07 coroutines so they can restore speed and
    /// rotation afterwards.
    /// </summary>
    float _tempSpeed;
    float _tempRotSpeed;

    private readonly string NAME_BODY = "body";
    private readonly string NAME_ORNAMENT = "ornament";
    private readonly string NAME_TEXT = "text";
    private readonly string NAME_WARNING = "warning";

    public EnemyType type
    {
        get
        {
            return _type;
        }
    }

    public BigInteger hp
    {
        get
        {
            return _hp;
        }
    }

    /// <summary>
    /// Set calls this only while _bodyP is null, so it runs once per pooled object and listeners
    /// are never subscribed twice. Sorting orders and ornament placement therefore follow the layer
    /// and type from the first Set. The body sprites get p_layer, the ornament one below or above
    /// it, and the text canvas goes two above so the label draws over both.
    /// </summary>
    private void Init(int p_layer)
    {
        var p = transform.Find("p");
        _objP = p;
        _animator = p.GetComponent<Animator>();
        // Hit animation stays off until a bullet hit enables it briefly.
        _animator.enabled = false;

        _bodyP = p.Find(NAME_BODY);

        _animator_skill = _bodyP.GetComponent<Animator>();

        _text = p.Find(NAME_TEXT).GetComponentInChildren<Text>();
        _ornament = p.Find(NAME_ORNAMENT);
        _warning = transform.Find(NAME_WARNING);
        _warningDistance = _warning.GetComponent<CircleCollider2D>().radius;
        _bodyCollider = transform.Find("Enemy");
        _bomb_self = transform.Find("enemy08_bomb_effect");
        _startPoint01 = _ornament.Find("startPoint01");
        _startPoint02 = _ornament.Find("startPoint02");
        _startPoint03 = _ornament.Find("startPoint03");
        _startPoint04 = _ornament.Find("startPoint04");
        _startPoint05 = _ornament.Find("startPoint05");

        Trigger2DEventListener.Get(_warning.gameObject).mTriggerEnter += WarningTriggerEnter;
        Trigger2DEventListener.Get(_warning.gameObject).mTriggerExit += WarningTriggerExit;

        Trigger2DEventListener.Get(_bodyCollider.gameObject).mTriggerEnter += BodyOnTriggerEnter2D;

        // Star points exist only on some prefabs; if startPoint01 exists, all five must, or the
        // next lines throw.
        if (_startPoint01 != null)
        {
            Trigger2DEventListener.Get(_startPoint01.gameObject).mTriggerEnter += StarPoint01TrigggerEnter;
            Trigger2DEventListener.Get(_startPoint02.gameObject).mTriggerEnter += StarPoint02TrigggerEnter;
            Trigger2DEventListener.Get(_startPoint03.gameObject).mTriggerEnter += StarPoint03TrigggerEnter;
            Trigger2DEventListener.Get(_startPoint04.gameObject).mTriggerEnter += StarPoint04TrigggerEnter;
            Trigger2DEventListener.Get(_startPoint05.gameObject).mTriggerEnter += StarPoint05TrigggerEnter;
        }

        // Child i is colour tier i+1, matching the index SetColor uses.
        for (int i = 0; i < _bodyP.childCount; i++)
        {
            _bodys.Add(_bodyP.GetChild(i));
            _bodys[i].GetComponent<SpriteRenderer>().sortingOrder = p_layer;
        }

        // For these types the ornament is drawn behind the body; for all others in front.
        if (_type == EnemyType.Enemy03 || _type == EnemyType.Enemy11
            || _type == EnemyType.Enemy04 || _type == EnemyType.Enemy05 || _type == EnemyType.Enemy08)
        {
            _ornament.GetComponent<SpriteRenderer>().sortingOrder = p_layer - 1;
        }
        else
        {
            _ornament.GetComponent<SpriteRenderer>().sortingOrder = p_layer + 1;
        }

        _text.GetComponentInParent<Canvas>().sortingOrder = p_layer + 2;

        PropManager.Instance.event_prop_direnBianDa += CheckProp_big;
    }

    /// <summary>
    /// Reapplies scale whenever the prop event fires or Set runs. With EnemyBodyx2 active, a size-3
    /// enemy (0.6) becomes 0.9; otherwise it returns to 0.6.
    /// </summary>
    private void CheckProp_big()
    {
        if (PropManager.Instance.ContainProp(PropType.EnemyBodyx2))
        {
            transform.localScale = new Vector3(_bigRecord * 1.5f, _bigRecord * 1.5f, _bigRecord * 1.5f);
        }
        else
        {
            transform.localScale = new Vector3(_bigRecord, _bigRecord, _bigRecord);
        }
    }

    /// <summary>
    /// Only an Enemy09 past its two-second delay attaches enemies. The target must be a root
    /// object, which excludes anything already attached, and must be neither this enemy nor the one
    /// holding it. Reparenting plus followTarget switches the target's Update to pinned mode at
    /// this star point.
    /// </summary>
    private void ConnectEnemy(Transform p_point, Collider2D p_other)
    {
        if (_type != EnemyType.Enemy09 || !_starEnable)
        {
            return;
        }
        if (p_other.name.Contains("Enemy"))
        {
            var target = p_other.transform.GetComponentInParent<Enemy>();
            if (target == null || target.transform.parent != null)
            {
                return;
            }
            if (target.transform != transform.parent && target != this && !_enemys_connect.Contains(target))
            {
                _enemys_connect.Add(target);
                target.transform.parent = transform;
                target.followTarget = p_point;
            }
        }
    }

    /// <summary>
    /// Each of the five handlers binds one star point to ConnectEnemy so the attached enemy sits at
    /// the point it touched.
    /// </summary>
    private void StarPoint01TrigggerEnter(Collider2D p_other)
    {
        ConnectEnemy(_startPoint01, p_other);
    }

    private void StarPoint02TrigggerEnter(Collider2D p_other)
    {
        ConnectEnemy(_startPoint02, p_other);
    }

    private void StarPoint03TrigggerEnter(Collider2D p_other)
    {
        ConnectEnemy(_startPoint03, p_other);
    }

    private void StarPoint04TrigggerEnter(Collider2D p_other)
    {
        ConnectEnemy(_startPoint04, p_other);
    }

    private void StarPoint05TrigggerEnter(Collider2D p_other)
    {
        ConnectEnemy(_startPoint05, p_other);
    }

    /// <summary>
    /// Enemy collider objects are children of the enemy root, hence the parent lookup. Enemy02
    /// draws a heal line to each neighbour entering. For the player body, the first contact caches
    /// Player. An Enemy05 then draws a buff line and registers a slow on the player.
    /// </summary>
    private void WarningTriggerEnter(Collider2D p_other)
    {
        if (p_other.name.Contains("Enemy"))
        {
            _warningEnemy.Add(p_other.transform.parent.GetComponent<Enemy>());
            if (_type == EnemyType.Enemy02)
            {
                EnemyManager.Instance.CreateHpLine(transform, p_other.transform.parent, _warningDistance);
            }
        }
        else if (!p_other.name.Contains(NAME_PLAYER_BULLET) && p_other.name.Contains("Player"))
        {
            if (_player == null)
            {
                _player = p_other.GetComponentInParent<Player>();
            }
            if (_type == EnemyType.Enemy05)
            {
                if (_player != null)
                {
                    EnemyManager.Instance.CreateBuffLine(transform, _player.hpBody.transform, _warningDistance);
                    _player.AddSpeedLimit(this);
                }
            }
        }
    }

    /// <summary>
    /// Leaving neighbours are dropped from the heal list. When the player leaves, an Enemy05
    /// releases its slow, and _player is cleared so Enemy10 stops homing.
    /// </summary>
    private void WarningTriggerExit(Collider2D p_other)
    {
        if (p_other.name.Contains("Enemy"))
        {
            _warningEnemy.Remove(p_other.transform.parent.GetComponent<Enemy>());
        }
        else if (!p_other.name.Contains(NAME_PLAYER_BULLET) && p_other.name.Contains("Player"))
        {
            if (_type == EnemyType.Enemy05 && _player != null)
            {
                _player.RemoveSpeedLimit(this);
            }
            _player = null;
        }
    }

    /// <summary>
    /// Heals by _maxHp / p_ratio in integer division: maxHp 1000 with ratio 200 adds 5, and any
    /// maxHp below the ratio adds 0.
    /// </summary>
    public void HPRecycle(int p_ratio)
    {
        SetHp(_hp + _maxHp / p_ratio);
    }

    /// <summary>
    /// Every hit shakes the enemy and lowers HP; the death branch runs when HP reaches zero or
    /// below. BodyOnTriggerEnter2D ignores later hits once HP is down.
    /// </summary>
    public void Hurt(BigInteger p_hurt)
    {
        iTween.ShakeScale(gameObject, new Vector3(0.1f, 0.1f, 0.1f), 1f);
        SetHp(_hp - p_hurt);

        if (_hp <= 0)
        {
            // A box drops only from a size-5 enemy, and only while get_box_count is below 1.
            if (_bigLv == 5 && LevelManager.Instance.get_box_count < 1)
            {
                PropManager.Instance.Create(PropType.Box, transform.position);
            }

            // Money needs room under the limit, no money already pending, an active activity end
            // time still in the future, no money collected yet, and a roll above 8.5 out of 10.
            // Setting money_create keeps other deaths from spawning more.
            if (GameDataManager.Instance.gameData.MONEY_COUNT < GameDataManager.Instance.gameData.MONEY_COUNT_LIMIT && !LevelManager.Instance.money_create && GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY != System.DateTime.MinValue && System.DateTime.Now < GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY && LevelManager.Instance.get_money_count <= 0 && UnityEngine.Random.Range(0f, 10f) > 8.5f)
            {
                LevelManager.Instance.money_create = true;
                PropManager.Instance.Create(PropType.Money, transform.position);
            }

            // Shake runs only when the setting is 0 and no shake is in progress, with strength 50
            // for size 4 and up, otherwise 25.
            if (GameDataManager.Instance.gameData.SWITCH_SHOT_SHAKE == 0 && !God.Instance.shakeing)
            {
                God.Instance.shakeing = true;
                if (_bigLv >= 4)
                {
                    CSharpToJava("Shake", 50);
                }
                else
                {
                    CSharpToJava("Shake", 25);
                }
                iTween.ShakePosition(Camera.main.gameObject, _shakeValue, 0.1f);
            }

            // The level drops before spawning, so children are one size smaller and each gets half
            // of _maxHp. A size-3 enemy with maxHp 800 yields two size-2 enemies of 400, or three
            // for Enemy12.
            if (_bigLv > 1)
            {
                _bigLv--;

                var t_splitCount = 2;
                if (_type == EnemyType.Enemy12)
                {
                    LevelManager.Instance.AddEnemyTotalCount(_bigLv);
                    t_splitCount = 3;
                }

                for (int i = 0; i < t_splitCount; i++)
                {
                    EnemyManager.Instance.Create(_type, transform.position, _bigLv, _maxHp / 2, EnemyManager.Instance.GetRandomDirection(_type == EnemyType.Enemy03));
                }
            }
            else
            {
                // Only a size-1 death pays gold and shows the score prompt.
                GoldAnimation.Instance.CreateGold(transform.position, LevelManager.Instance.cache_goldConfig.glod_value);
                ScorePromptMgr.Instance.Play(transform.position, LevelManager.Instance.cache_goldConfig.glod_value);
            }

            God.Instance.PauseAnimation();

            // The key uses the level after any split: original sizes 1 and 2 give bombLv1, sizes 3
            // and 4 give bombLv2, and size 5 gives bombLv3.
            string key;
            if (_bigLv == 1)
            {
                key = "bombLv1";
            }
            else if (_bigLv == 2 || _bigLv == 3)
            {
                key = "bombLv2";
            }
            else
            {
                key = "bombLv3";
            }
            EffectManager.Instance.Play(key, transform.position);

            AudioManager.Instance.Play("bome3", null, 0.3f);

            // Attached enemies that are still active become roots again, so their Update returns
            // to free movement.
            for (int i = 0; i < _enemys_connect.Count; i++)
            {
                if (_enemys_connect[i].gameObject.activeSelf)
                {
                    _enemys_connect[i].transform.parent = null;
                }
            }
            _enemys_connect.Clear();
            _warningEnemy.Clear();

            // Per-type teardown on death. Enemy05 releases the player slow. Enemy08 instead starts
            // its bomb coroutine, which recycles it later.
            switch (_type)
            {
                case EnemyType.Enemy02: StopCoroutine(Enemy02HpRecycle()); break;
                case EnemyType.Enemy03: StopCoroutine(Enemy03HightSpeed()); break;
                case EnemyType.Enemy05: if (_player != null) { _player.RemoveSpeedLimit(this); } break;
                case EnemyType.Enemy06: StopCoroutine(Enemy06HpRecycle()); break;
                case EnemyType.Enemy07: StopCoroutine(Enemy07Split()); break;
                case EnemyType.Enemy08: StartCoroutine(Enemy08Bomb()); break;
                case EnemyType.Enemy11: StopCoroutine(Enemy11Split()); break;
            }

            // Probability is a percent: Random.Range(0, 100) yields 0 to 99, so a value of 30
            // drops a random prop from the pool 30% of the time.
            if (UnityEngine.Random.Range(0, 100) < LevelManager.Instance.levelConfig.Probability)
            {
                PropManager.Instance.Create(LevelManager.Instance.propTypePool[UnityEngine.Random.Range(0, LevelManager.Instance.propTypePool.Count)], transform.position);
            }

            // Enemy08 is recycled by Enemy08Bomb after its blast window.
            if (_type != EnemyType.Enemy08) 
            {
                EnemyManager.Instance.Recycle(this);
            }

        }
    }

    /// <summary>
    /// Every half second, heals each neighbour in the ring by 1/200 of its own max HP and drops any
    /// whose HP is zero or less. Walking backwards keeps RemoveAt from skipping entries.
    /// </summary>
    IEnumerator Enemy02HpRecycle()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            _tempI = _warningEnemy.Count - 1;
            while (_tempI > -1)
            {
                if (_warningEnemy[_tempI].hp <= 0)
                {
                    _warningEnemy.RemoveAt(_tempI);
                }
                else
                {
                    _warningEnemy[_tempI].HPRecycle(200);
                }
                _tempI--;
            }
        }
    }

    /// <summary>
    /// Loops 3 seconds at double speed with five-fold ornament rotation, then 2 seconds at normal.
    /// _moveSpeedRecord is boosted too, so a hit restored by DisAnimator keeps the burst speed.
    /// Values are saved before boosting so the restore uses the pre-burst numbers.
    /// </summary>
    IEnumerator Enemy03HightSpeed()
    {
        while (true)
        {
            _tempSpeed = _moveSpeedRecord;
            _tempRotSpeed = _rotSpeedA;
            _moveSpeed = _moveSpeedRecord = _tempSpeed * 2;
            _rotSpeedA = _rotSpeedA * 5;

            yield return new WaitForSeconds(3);

            _moveSpeed = _moveSpeedRecord = _tempSpeed;
            _rotSpeedA = _tempRotSpeed;

            yield return new WaitForSeconds(2);
        }
    }

    /// <summary>
    /// Self-heal of 1/100 of max HP every 0.2 seconds, about 5% per second.
    /// </summary>
    IEnumerator Enemy06HpRecycle()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            HPRecycle(100);
        }
    }

    /// <summary>
    /// Runs once per life. After 5 seconds the enemy stops and hides its body collider, so hits and
    /// borders are ignored while the skill animation plays for 3 seconds. Then it restores and
    /// spawns one copy of the same size carrying its current HP.
    /// </summary>
    IEnumerator Enemy07Split()
    {
        yield return new WaitForSeconds(5f);

        _tempSpeed = _moveSpeed;
        _moveSpeed = 0;

        _bodyCollider.gameObject.SetActive(false);
        _animator_skill.enabled = true;

        yield return new WaitForSeconds(3f);

        _bodyCollider.gameObject.SetActive(true);
        _animator_skill.enabled = false;

        _moveSpeed = _tempSpeed;

        LevelManager.Instance.AddEnemyTotalCount(_bigLv);
        EnemyManager.Instance.Create(_type, transform.position, _bigLv, _hp, EnemyManager.Instance.GetRandomDirection(true));
    }

    /// <summary>
    /// Stops the enemy, hides its visuals, shows the explosion and doubles the body collider radius
    /// for 0.2 seconds. The radius is restored before Recycle so the pooled instance starts normal.
    /// </summary>
    IEnumerator Enemy08Bomb()
    {
        _moveSpeed = 0;

        var t_col = _bodyCollider.GetComponent<CircleCollider2D>();
        var t_radius = t_col.radius;
        t_col.radius *= 2f;
        _objP.gameObject.SetActive(false);
        _bomb_self.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        t_col.radius = t_radius;

        EnemyManager.Instance.Recycle(this);
    }

    /// <summary>
    /// Delays star attachment by two seconds after spawn.
    /// </summary>
    IEnumerator Enemy09Star()
    {
        yield return new WaitForSeconds(2);

        _starEnable = true;
    }

    /// <summary>
    /// Every 2 seconds spawns two size-1 copies with a tenth of max HP. Set starts this only when
    /// size is not 1, so the copies never split themselves.
    /// </summary>
    IEnumerator Enemy11Split()
    {
        while (true)
        {
            yield return new WaitForSeconds(2f);

            for (int i = 0; i < 2; i++)
            {
                LevelManager.Instance.AddEnemyTotalCount(1);
                EnemyManager.Instance.Create(_type, transform.position, 1, _maxHp / 10, EnemyManager.Instance.GetRandomDirection(true));
            }
        }
    }

    /// <summary>
    /// Picks the tier from HP against player attack: over 100x is 5, over 80x is 4, over 50x is 3,
    /// over 20x is 2, otherwise 1. With attack 10 and HP 600, 600 exceeds 500, giving tier 3.
    /// </summary>
    private int CheckColorLv(BigInteger p_hp)
    {
        int t_colorLv = 1;
        var playerAtk = LevelManager.Instance.player_atk;
        if (p_hp > playerAtk * 100)
        {
            t_colorLv = 5;
        }
        else if (p_hp > playerAtk * 80)
        {
            t_colorLv = 4;
        }
        else if (p_hp > playerAtk * 50)
        {
            t_colorLv = 3;
        }
        else if (p_hp > playerAtk * 20)
        {
            t_colorLv = 2;
        }

        return t_colorLv;
    }

    /// <summary>
    /// Shows exactly one body sprite for the current tier; reaching tier 5 needs at least five body
    /// children.
    /// </summary>
    private void SetColor(BigInteger p_hp)
    {
        for (int i = 0; i < _bodys.Count; i++)
        {
            _bodys[i].gameObject.SetActive(false);
        }

        _colorLv = CheckColorLv(_hp);
        _bodys[_colorLv - 1].gameObject.SetActive(true);
    }

    /// <summary>
    /// The label refreshes on every change, while sprites switch only when the tier actually
    /// changes.
    /// </summary>
    private void SetHp(BigInteger p_hp)
    {
        _hp = p_hp;
        _text.text = God.Instance.BigIntToString(_hp);
        if (_colorLv != CheckColorLv(_hp))
        {
            SetColor(_hp);
        }
    }

    /// <summary>
    /// Reinitialises a pooled instance. _type is assigned before Init because Init reads it. Base
    /// speed 3 and ornament rotation 100 are set first, types override them, then size scales
    /// speed. A size-3 enemy moves at 3 × 0.6 = 1.8, while an Enemy04 keeps 7 at any size.
    /// </summary>
    public void Set(EnemyType p_type, int p_bigLv, BigInteger p_hp, Vector3 p_direction, int p_layer)
    {
        blackHole = null;
        _type = p_type;
        if (_bodyP == null)
        {
            Init(p_layer);
        }
        _moveStop = false;
        _moveTemptation = false;
        _moveSpeed = 3;
        _rotSpeedB = 0;
        rotSpeedA = 100;
        _rotSpeedA = rotSpeedA;
        speedLimit_hurt = 1;

        switch (_type)
        {
            case EnemyType.Enemy03:
                rotSpeedB = 50;
                _rotSpeedB = rotSpeedB;
                break;
            case EnemyType.Enemy04:
                _moveSpeed = 7;
                break;
            case EnemyType.Enemy06:
                rotSpeedB = 50;
                _rotSpeedB = rotSpeedB;
                break;
            case EnemyType.Enemy10:
                rotSpeedB = -100;
                _rotSpeedB = rotSpeedB;
                break;
            case EnemyType.Enemy11:
                rotSpeedA = 0;
                _rotSpeedA = rotSpeedA;
                rotSpeedB = 0;
                _rotSpeedB = rotSpeedB;
                break;
        }

        // HP of zero or less becomes 1 so the enemy is not born dead; for example, splitting a
        // maxHp of 1 gives each child 0, which becomes 1.
        _colorLv = 0;
        if (p_hp <= 0)
        {
            p_hp = 1;
        }
        _maxHp = p_hp;
        SetHp(p_hp);
        _bigLv = p_bigLv;
        var t_scale = 1f;
        switch (_bigLv)
        {
            case 1:
                t_scale = 0.42f;
                _moveSpeed = _moveSpeed * 1f;
                break;
            case 2:
                t_scale = 0.5f;
                if (_type != EnemyType.Enemy04)
                {
                    _moveSpeed = _moveSpeed * 0.7f;
                }
                break;
            case 3:
                t_scale = 0.6f;
                if (_type != EnemyType.Enemy04)
                {
                    _moveSpeed = _moveSpeed * 0.6f;
                }
                break;
            case 4:
                t_scale = 0.7f;
                if (_type != EnemyType.Enemy04)
                {
                    _moveSpeed = _moveSpeed * 0.5f;
                }
                break;
            case 5:
                t_scale = 1f;
                if (_type != EnemyType.Enemy04)
                {
                    _moveSpeed = _moveSpeed * 0.42f;
                }
                break;
        }
        // Only x and y follow the size; z stays 1 here.
        transform.localScale = new Vector3(t_scale, t_scale, 1);
        _moveSpeedRecord = _moveSpeed;
        // A direction survives repeated Set calls within one life; OnDisable zeroes it so a reused
        // instance takes the new one.
        if (_direction == Vector3.zero)
        {
            _direction = p_direction;
        }

        // Starts this type's behaviour coroutine; Enemy08 instead restores the visuals its bomb
        // hid.
        switch (_type)
        {
            case EnemyType.Enemy02: StartCoroutine(Enemy02HpRecycle()); break;
            case EnemyType.Enemy03: StartCoroutine(Enemy03HightSpeed()); break;
            case EnemyType.Enemy06: StartCoroutine(Enemy06HpRecycle()); break;
            case EnemyType.Enemy07: StartCoroutine(Enemy07Split()); break;
            case EnemyType.Enemy08: _objP.gameObject.SetActive(true); _bomb_self.gameObject.SetActive(false); break;
            case EnemyType.Enemy09: StartCoroutine(Enemy09Star()); break;
            case EnemyType.Enemy11: if (_bigLv != 1) { StartCoroutine(Enemy11Split()); } break;
        }

        // Records the base scale before the prop check so CheckProp_big multiplies the size scale
        // and not an already enlarged one.
        _bigRecord = transform.localScale.x;
        CheckProp_big();
    }

    /// <summary>
    /// Resets per-life state when pooled away; StopAllCoroutines ends every type loop, including
    /// those Hurt named.
    /// </summary>
    private void OnDisable()
    {
        _direction = Vector3.zero;
        _enemys_connect.Clear();
        _starEnable = false;

        StopAllCoroutines();
    }

    /// <summary>
    /// A root enemy bounces at the world bounds, moves, rotates and steers. A parented enemy with a
    /// followTarget is placed at the star point, pushed out along its up axis by its collider
    /// radius times world scale. Parented without a target, it does nothing.
    /// </summary>
    private void Update()
    {
        if (transform.parent == null)
        {
            if (_followCollider != null)
            {
                _followCollider = null;
            }

            // Forcing the sign rather than negating keeps an enemy that stays outside for several
            // frames from flipping back and forth.
            if (transform.position.x < God.Instance.MIN_WORLD.x)
            {
                _direction.x = Mathf.Abs(_direction.x);
            }
            if (transform.position.x > God.Instance.MAX_WORLD.x)
            {
                _direction.x = -Mathf.Abs(_direction.x);
            }
            if (transform.position.y > God.Instance.MAX_WORLD.y)
            {
                _direction.y = -Mathf.Abs(_direction.y);
            }
            if (transform.position.y < God.Instance.MIN_WORLD.y)
            {
                _direction.y = Mathf.Abs(_direction.y);
            }

            // Movement is direction × _moveSpeed × speedLimit_hurt × 1.4 under DiRenJiaSu. A 1.8
            // base at full limit gives 2.52 units per second along a unit direction.
            if (!_moveStop)
            {
                if (_moveTemptation)
                {
                    // Push-away movement happens only inside the bounds; outside, the enemy waits
                    // until ResetMoveTemptation clears the flag.
                    if (transform.position.y < God.Instance.MAX_WORLD.y && transform.position.y > God.Instance.MIN_WORLD.y && transform.position.x > God.Instance.MIN_WORLD.x && transform.position.x < God.Instance.MAX_WORLD.x)
                        transform.Translate(_direction_moveTemptation * _moveSpeed * speedLimit_hurt * (PropManager.Instance.ContainProp(PropType.DiRenJiaSu) ? 1.4f : 1) * Time.deltaTime);
                }
                else
                {
                    transform.Translate(_direction * _moveSpeed * speedLimit_hurt * (PropManager.Instance.ContainProp(PropType.DiRenJiaSu) ? 1.4f : 1) * Time.deltaTime);
                }
            }

            _ornament.Rotate(Vector3.forward * _rotSpeedA * Time.deltaTime);
            if (_rotSpeedB != 0)
            {
                _bodyP.Rotate(Vector3.forward * _rotSpeedB * Time.deltaTime);
            }

            // A black hole outranks Enemy10's homing on the player. The new direction takes effect
            // on the next frame's move.
            if (blackHole != null)
            {
                _direction = Vector3.Normalize(blackHole.position - transform.position);
            }
            else if (_type == EnemyType.Enemy10 && _player != null)
            {
                _direction = Vector3.Normalize(_player.transform.position - transform.position);
            }
        }
        else if (followTarget != null)
        {
            if (_followCollider == null)
            {
                _followCollider = _bodyCollider.GetComponent<CircleCollider2D>();
            }
            transform.position = followTarget.position + followTarget.up * _followCollider.radius * transform.lossyScale.x;
        }
    }

    /// <summary>
    /// Runs 0.1 seconds after the latest hit, ending the hit animation and restoring speed.
    /// </summary>
    private void DisAnimator()
    {
        _animator.enabled = false;
        _moveSpeed = _moveSpeedRecord;
    }

    private void ResetMoveStop()
    {
        _moveStop = false;
    }

    private void ResetMoveTemptation()
    {
        _moveTemptation = false;
    }

    /// <summary>
    /// Ignored once HP is down. Player bullets deal damage, slow the enemy briefly and usually
    /// return to the pool; border colliders then set the direction sign.
    /// </summary>
    private void BodyOnTriggerEnter2D(Collider2D c)
    {
        if (_hp <= 0)
        {
            return;
        }
        if (c.name.Contains(NAME_PLAYER_BULLET))
        {
            // Cleared for bullet kinds that stay alive after hitting.
            var needDeactive = true;
            if (c.name.Contains("WuQiBullet"))
            {
                // WuQiBullet damage comes from the weapon config of the selected entry in
                // FUWUQI_POOL, not from player_atk.
                var t_fuwuqi = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
                var t_fuwuqiConfig = PlayerManager.Instance.GetConfigWuQi(t_fuwuqi.PROPERTY_TYPE, t_fuwuqi.PROPERTY_ATK_LV);
                var t_atk = new BigInteger(t_fuwuqiConfig.atk);
                // "001" hits also force the enemy's vertical direction upward.
                if (c.name.Contains("001"))
                {
                    needDeactive = false;
                    Hurt(t_atk);
                    _direction.y = Mathf.Abs(_direction.y);
                }
                else if (c.name.Contains("002"))
                {
                    EffectManager.Instance.Play("WuQi002Bomb", c.transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0f, 0.4f), 0));
                    AudioManager.Instance.Play("WuQi002Bomb", null);
                    Hurt(t_atk);
                }
                else if (c.name.Contains("003"))
                {
                    AudioManager.Instance.Play("Sound_biubiulaser", null, 0.1f);
                    Hurt(t_atk);
                }
                else if (c.name.Contains("004"))
                {
                    Hurt(t_atk);
                }
                else if (c.name.Contains("005"))
                {
                    // The bullet is kept and handed to DelayBulletRecyle, and its collider grows
                    // to radius 1.5 for its remaining hits.
                    needDeactive = false;
                    var t_bullet = c.transform.GetComponentInParent<UbhBullet>();
                    DelayBulletRecyle.Get(t_bullet);
                    (c as CircleCollider2D).radius = 1.5f;
                    Hurt(t_atk);
                }
                else if (c.name.Contains("006"))
                {
                    // "006" plays a sound but deals no damage here.
                    AudioManager.Instance.Play("Sound_spinportal");
                    needDeactive = false;
                }
                else if (c.name.Contains("008"))
                {
                    // Pushes the enemy away from the player along the larger axis for one second.
                    // At an offset of (3, 1), |x| wins and x is positive, so x turns positive
                    // while y is kept.
                    needDeactive = false;
                    var t_bullet = c.transform.GetComponentInParent<UbhBullet>();
                    DelayBulletRecyle.Get(t_bullet);
                    (c as CircleCollider2D).radius = 2f;
                    Hurt(t_atk);
                    _moveTemptation = true;
                    var y = transform.position.y - PlayerManager.Instance.player.transform.position.y;
                    var x = transform.position.x - PlayerManager.Instance.player.transform.position.x;

                    if (Mathf.Abs(x) > Mathf.Abs(y))
                    {
                        if (x > 0)
                        {
                            _direction_moveTemptation.Set(Mathf.Abs(_direction.x), _direction.y, _direction.z);
                        }
                        else
                        {
                            _direction_moveTemptation.Set(-Mathf.Abs(_direction.x), _direction.y, _direction.z);
                        }
                    }
                    else
                    {
                        if (y > 0)
                        {
                            _direction_moveTemptation.Set(_direction.x, Mathf.Abs(_direction.y), _direction.z);
                        }
                        else
                        {
                            _direction_moveTemptation.Set(_direction.x, -Mathf.Abs(_direction.y), _direction.z);
                        }
                    }

                    // Cancelling first makes the one-second window restart from the latest hit.
                    if (IsInvoking(nameof(ResetMoveTemptation)))
                    {
                        CancelInvoke(nameof(ResetMoveTemptation));
                    }
                    Invoke(nameof(ResetMoveTemptation), 1f);

                }
                else if (c.name.Contains("009"))
                {
                    // Freezes movement for half a second, restarted by each new hit.
                    needDeactive = false;
                    var t_bullet = c.transform.GetComponentInParent<UbhBullet>();
                    DelayBulletRecyle.Get(t_bullet);
                    (c as CircleCollider2D).radius = 2f;
                    Hurt(t_atk);
                    _moveStop = true;

                    if (IsInvoking(nameof(ResetMoveStop)))
                    {
                        CancelInvoke(nameof(ResetMoveStop));
                    }
                    Invoke(nameof(ResetMoveStop), 0.5f);
                }
            }
            else
            {
                // Ordinary bullets use player_atk; the hit effect and DianShiChengJin gold appear
                // only when the bullet is not at the origin.
                Hurt(LevelManager.Instance.player_atk);
                if (c.transform.position != Vector3.zero)
                {
                    EffectManager.Instance.Play("MagicSwordHitBlue", c.transform.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(0f, 0.2f), 0));

                    if (PropManager.Instance.ContainProp(PropType.DianShiChengJin))
                    {
                        GoldAnimation.Instance.CreateGold(c.transform.position, 1, 1);
                    }
                }
            }
            // Kept bullets skip pool release.
            var ubhBullet = c.transform.GetComponentInParent<UbhBullet>();
            if (ubhBullet != null && needDeactive)
            {
                UbhObjectPool.instance.ReleaseBullet(ubhBullet, false);
            }
            AudioManager.Instance.Play("Laser_Shoot2_", null, 0.1f);
            if (_animator.enabled == false)
            {
                _animator.enabled = true;
            }

            // Each hit cuts speed to 70% of _moveSpeedRecord, and the restarted invoke keeps it
            // slowed while hits continue.
            _moveSpeed = _moveSpeedRecord * 0.7f;
            if (IsInvoking(nameof(DisAnimator)))
            {
                CancelInvoke(nameof(DisAnimator));
            }
            Invoke(nameof(DisAnimator), 0.1f);
        }

        // Border colliders set the direction's sign: left sends it right, right sends it left, up
        // sends it down.
        if (c.name.Contains(God.Instance.BORDER_LEFT))
        {
            _direction.Set(Mathf.Abs(_direction.x), _direction.y, _direction.z);
        }
        else if (c.name.Contains(God.Instance.BORDER_RIGHT))
        {
            _direction.Set(-Mathf.Abs(_direction.x), _direction.y, _direction.z);
        }
        else if (c.name.Contains(God.Instance.BORDER_UP))
        {
            _direction.Set(_direction.x, -Mathf.Abs(_direction.y), _direction.z);
        }
        else if (c.name.Contains(God.Instance.BORDER_DOWN))
        {
        }
    }
}
