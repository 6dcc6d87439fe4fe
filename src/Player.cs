/*
 * Moves a 2D platformer character on a Rigidbody2D. Update latches jump and attack key presses,
 * and FixedUpdate ground-checks with a box cast, runs jump, held jump, left/right movement and
 * attack, then blends horizontal velocity toward a run speed while picking the walk, stand, drift
 * or jump animation. OnTriggerEnter2D branches on the other collider's tag to award score, grow,
 * stomp or be hurt by enemies, finish a level with DOTween sequences, or open hidden boxes. Damage
 * goes through KillPlayer, which shrinks a big player behind a timed shield and costs a life when
 * small. Awake must collect mesh renderers before any sorting-order change, and ResetPlayer must
 * set isPlaying before input or physics logic runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set true once StartChuiOng begins a pipe transition; nothing shown here clears it.
    /// </summary>
    public bool DangChuiDong;
    public Material PlayerMaterial;

    /// <summary>
    /// While true, KillPlayer returns at once, and "Mons", "Bird" and "Bird2" contacts kill the
    /// other object instead. Set by a "Sao" pickup and cleared by HideProtect or ResetPlayer.
    /// </summary>
    public bool BatTu;
    /// <summary>
    /// Only the sign of x matters to other code: Attack reads the sign of _aniTrans's scale x to
    /// pick the bullet direction.
    /// </summary>
    public Vector2 PlayerScaleLeft = new Vector3(-1, 1, 1);
    public Vector2 PlayerScaleRight = new Vector3(1, 1, 1);

    public ChuiOng OngChui;

    public Vector2 _moveForce = new Vector2(30.0F, 0);
    /// <summary>
    /// Applied once per grounded jump after vertical velocity is zeroed, so the jump height does
    /// not depend on the fall speed before it; a double jump uses 1.1 times this.
    /// </summary>
    public Vector2 _jumpForce = new Vector2(0, 800);
    /// <summary>
    /// Added on each physics step while Space is held, until _jumpTime reaches 0.28 s.
    /// </summary>
    public Vector2 _jumpHigherForce = new Vector2(0, 28);

    /// <summary>
    /// Used only as the divisor that scales the extra walk-animation time in Move.
    /// </summary>
    private float _maxMoveX = 10;
    /// <summary>
    /// Rate at which MoveLeft and MoveRight change _velocity.x, per second of input.
    /// </summary>
    private float _moveSpeed = 10;
    /// <summary>
    /// Target horizontal speed that LimitVelocityMove blends toward, multiplied by
    /// _normalizedHorizontalSpeed (-1, 0 or 1).
    /// </summary>
    private float _runSpeed = 5;

    public LayerMask LayerMask;

    public Transform Trans;

    public Rigidbody2D _rigd;
    public Animator _ani;
    public Transform _aniTrans;

    /// <summary>
    /// Scratch vector that several methods fill and then assign back to _rigd.velocity.
    /// </summary>
    private Vector2 _velocity;
    /// <summary>
    /// Recomputed at the start of every FixedUpdate from the box cast.
    /// </summary>
    public bool _isGrounded;
    /// <summary>
    /// Gates "S1" head hits. A grounded jump sets it and HitDone clears it, so only one such hit
    /// counts per jump.
    /// </summary>
    public bool _canBreak;

    /// <summary>
    /// Permits one air jump. A grounded jump sets it, and it is cleared by using the air jump,
    /// HitDone or LoxoJump.
    /// </summary>
    private bool _candoublejump;
    /// <summary>
    /// True after an air jump or LoxoJump, which stops HigherJump from adding more lift.
    /// </summary>
    private bool _doublejump;
    /// <summary>
    /// True for 0.3 s after a turn at speed. While set, Move does not switch the animation away
    /// from "drift".
    /// </summary>
    private bool isDrift;
    private bool _isMove;

    /// <summary>
    /// Seconds of held-jump lift used in this jump. It also bounds the air jump window, and is set
    /// to 10 on an "S1" hit to end both.
    /// </summary>
    private float _jumpTime;

    public bool _canmove;
    private float _normalizedHorizontalSpeed;
    public Transform GroundCheck;

    private PhysicsMaterial2D pMaterial;



    public bool CanAttack = false;

    public Transform Contain;

    /// <summary>
    /// Number of firework bursts spawned so far by InitPhaoHoa.
    /// </summary>
    int count;

    public GameObject SmallCheck;
    public GameObject BigCheck;

    public GameObject Protect;
    public bool isProtected;

    /// <summary>
    /// Every MeshRenderer under this object, with the sorting order it had at Awake, so
    /// SetLayerDown can push the sprites behind pipes and SetLayerUp can restore them.
    /// </summary>
    public List<PlayerMesh> PlayerMeshs;
    public bool IsChild;

    //ButtonPress
    private float isMovingDown;
    /// <summary>
    /// Held-button flags from on-screen controls. They stay true until the matching Up handler
    /// runs, so FixedUpdate treats them like a held arrow key.
    /// </summary>
    public bool IsMoveLeft, IsMoveRight;

    public LayerMask PipeMask;
    /// <summary>
    /// Remembers whether the current pipe is an entry or an exit, so the SlipVertical callback can
    /// pick the teleport target.
    /// </summary>
    public PipeType PipeMode;

    public bool isWin;

    /// <summary>
    /// Gates Update, FixedUpdate, Move and LimitVelocityMove; false until ResetPlayer runs.
    /// </summary>
    public bool isPlaying = false;

    private bool _isSlipOn = false;

    private int _order;

    private bool _jumpPressed, _attackPressed;

    void Awake()
    {
        Trans = transform;

        _rigd = GetComponent<Rigidbody2D>();


        // A fresh list each Awake, because GetAllMesh only appends.
        PlayerMeshs = new List<PlayerMesh>();
        GetAllMesh(transform);
    }

    /// <summary>
    /// Walks the hierarchy depth-first from tran, recording each MeshRenderer and its current
    /// sortingOrder. Calling it again on the same list would add duplicate entries.
    /// </summary>
    public void GetAllMesh(Transform tran)
    {
        MeshRenderer renderer = tran.GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            PlayerMeshs.Add(new PlayerMesh() { DefaultOrder = renderer.sortingOrder, Mesh = renderer });
        }
        foreach (Transform child in tran)
        {
            GetAllMesh(child);
        }
    }

    void Start()
    {
        // Awake has already filled PlayerMeshs, so SetLayerUp inside SetChild has the renderers to
        // reset. The object then stays inactive until something else enables it.
        SetChild();
        gameObject.SetActive(false);
    }

    void Update()
    {
        // A key press lasts one frame, which may hold no physics step or more than one, so it is
        // kept here until the next FixedUpdate uses it.
        if (isWin || !isPlaying || Time.timeScale == 0) return;
        if (Input.GetKeyDown(KeyCode.Space)) _jumpPressed = true;
        if (Input.GetKeyDown(KeyCode.B)) _attackPressed = true;
    }

    void FixedUpdate()
    {
        if (isWin) return;
        if (!isPlaying) return;

        // A 0.36 by 1 box swept 0.15 units down from GroundCheck; any hit on LayerMask counts as
        // grounded.
        _isGrounded = Physics2D.BoxCast(GroundCheck.position, new Vector2(0.36f, 1), 0.0f, Vector2.down, 0.15f, LayerMask);

        //Jump
        if (_jumpPressed)
        {
            _jumpPressed = false;
            Jump();
        }
        else if (Input.GetKey(KeyCode.Space))
        {
            HigherJump();
        }

        //Move
        //Left
        if (Input.GetKey(KeyCode.LeftArrow) || IsMoveLeft)
        {
            _normalizedHorizontalSpeed = -1;
            MoveLeft();
        }
        //Right
        else if (Input.GetKey(KeyCode.RightArrow) || IsMoveRight)
        {
            _normalizedHorizontalSpeed = 1;
            MoveRight();
        }
        else
        {
            EndMove();
        }

        //Attack
        if (_attackPressed)
        {
            _attackPressed = false;
            Attack();
        }

        // Runs last so the blended velocity and the animation choice use this step's input.
        LimitVelocityMove();
    }

    void LimitVelocityMove()
    {
        if(!isPlaying)return;
        // Closes a fixed share of the gap each step. With fixedDeltaTime 0.02 the factor is 0.16,
        // so from rest with right held: 0 + (5 - 0) * 0.16 = 0.8, then 0.8 + 4.2 * 0.16 ≈ 1.47,
        // and so on toward 5.
        _velocity.x = Mathf.Lerp(_rigd.velocity.x, _normalizedHorizontalSpeed * _runSpeed, Time.fixedDeltaTime * 8);
        // Move may write _velocity itself (zeroing x on a grounded stop), so it has to run between
        // the blend and the final write; only y is then refreshed from the body.
        Move();

        // Vertical speed is left to gravity and jump forces; only x is steered here.
        _velocity.y = _rigd.velocity.y;
        _rigd.velocity = _velocity;
    }

    /// <summary>
    /// Runs once per release, because _isMove guards it. It cuts horizontal speed to a third right
    /// away, and zeroing the direction makes later blends head for 0.
    /// </summary>
    public void EndMove()
    {
        if (_isMove)
        {
            _isMove = false;
            _velocity.x = _rigd.velocity.x / 3;
            _velocity.y = _rigd.velocity.y;
            _rigd.velocity = _velocity;
            _normalizedHorizontalSpeed = 0;
        }

    }



    public void Move()
    {
        if (!isPlaying) return;
        // In the air the animation follows vertical speed. Between -0.1 and 0.01 the current clip
        // keeps playing, which avoids flicker at the top of a jump.
        if (!_isGrounded)
        {
            if (_rigd.velocity.y > 0.01f)
            {
                _ani.Play("jump_up");
            }
            else if (_rigd.velocity.y < -0.1f)
            {
                _ani.Play("jump_down");
            }
        }

        else
        {
            // Below 0.5 units/s on the ground counts as standing.
            if (Mathf.Abs(_rigd.velocity.x) >= 0.5f && isDrift == false)
            {
                _ani.Play("walk");
                // Advances the walk clip by extra time in proportion to speed. At 5 units/s and a
                // 0.02 s step: |5 * 0.02| / 10 = 0.01 s more per step.
                _ani.Update(Mathf.Abs(_rigd.velocity.x * Time.deltaTime) / _maxMoveX);
            }
            else
            {
                // With no input and no drift, a slow grounded player is stopped dead, so it does
                // not creep along.
                if (isDrift == false && _isMove == false)
                {
                    _ani.Play("stand");
                    _velocity = _rigd.velocity;
                    _velocity.x = 0;
                    _rigd.velocity = _velocity;
                }
                else
                {
                    if (isDrift == false)
                        _ani.Play("stand");
                }
            }
        }
    }











    public void MoveLeft()
    {
        // GameController can block leftward motion; the direction is then zeroed, so the blend
        // brakes toward 0.
        if (!Singleton<GameController>.Instance.CheckCanMoveLeft())
        {
            _normalizedHorizontalSpeed = 0;
            return;
        }

        _isMove = true;

        _velocity.x -= Time.deltaTime * _moveSpeed;

        // Turning left while still moving right faster than 3 units/s on the ground starts a 0.3 s
        // drift.
        if (_rigd.velocity.x > 3 && _isGrounded)
        {
            _ani.Play("drift");
            StartDrift();
        }

        // Flips only the animation child's scale; the body and colliders keep their orientation.
        _aniTrans.localScale = PlayerScaleLeft;
    }

    public void MoveRight()
    {
        _isMove = true;

        _velocity.x += Time.deltaTime * _moveSpeed;

        // Mirror of the left-turn drift: turning right while moving left faster than 3 units/s.
        if (_rigd.velocity.x < -3 && _isGrounded)
        {
            _ani.Play("drift");
            StartDrift();
        }

        _aniTrans.localScale = PlayerScaleRight;
    }

    public void Jump()
    {
        // A grounded press zeroes vertical speed before the force, and resets the held-jump timer
        // and the air-jump permit.
        if (_isGrounded)
        {
            SoundController.Instance.PlayerSound(SoundController.Instance.Jump);

            _canBreak = true;
            _doublejump = false;
            _candoublejump = true;
            _jumpTime = 0;
            _rigd.velocity = new Vector2(_rigd.velocity.x, 0);
            _rigd.AddForce(_jumpForce);
        }
        else if (_candoublejump && _jumpTime < Time.deltaTime * 5)
        {
            SoundController.Instance.PlayerSound(SoundController.Instance.Jump);

            _doublejump = true;
            _velocity = _rigd.velocity;
            _velocity.y = 0;
            _rigd.velocity = _velocity;
            _rigd.AddForce(_jumpForce * 1.1f);
            _candoublejump = false;
        }
    }

    public void HigherJump()
    {
        // At 0.02 s steps this gives about 14 steps of extra lift per jump. An air jump or
        // LoxoJump stops it by setting _doublejump.
        if (_jumpTime < 0.28f && _doublejump == false)
        {
            _jumpTime += Time.fixedDeltaTime;
            _rigd.AddForce(_jumpHigherForce);
        }

    }

    void StartDrift()
    {
        isDrift = true;
        // Each call schedules another CancelDrift, so the flag clears 0.3 s after the earliest
        // pending call.
        Invoke("CancelDrift", 0.3F);

    }

    void CancelDrift()
    {
        isDrift = false;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        // After a win no trigger has any effect, so the scripted finish cannot be interrupted.
        if (isWin) return;

        if (c.tag == "C")
        {
            Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, 100, true);
            c.Recycle();
        }
        else if (c.tag == "S1" && _canBreak)
        {
            // The large _jumpTime stops both held-jump lift and the air jump, and zero velocity
            // stops the upward motion on the hit.
            _jumpTime = 10f;
            _rigd.velocity = Vector2.zero;
            c.transform.parent.GetComponent<Box>().PlayerHeaderHit();
        }
        else if (c.tag == "MR")
        {
            Mushroom muser = c.GetComponent<Mushroom>();
            // Type 2 adds a life instead of growing. A non-moving mushroom is recycled with no
            // reward.
            if (muser._isMove && muser.Type != 2)
            {
                Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, 1000, false);
                SoundController.Instance.PlayerSound(SoundController.Instance.HitMushroom);
                // A small player grows; one already big gains CanAttack instead.
                if (IsChild) SetBig();
                else CanAttack = true;
            }
            else if (muser._isMove && muser.Type == 2)
            {
                SoundController.Instance.PlayerSound(SoundController.Instance.HitMushroom);
                Singleton<GameData>.Instance.CreateTextUp(c.transform.position, "1UP");
                Singleton<GameController>.Instance.Life++;
                Singleton<GameController>.Instance.SetLife();
            }
            c.Recycle();
        }
        else if (c.tag == "Bottom")
        {
            // Skips KillPlayer, so BatTu and the shield do not prevent this life loss and game
            // over.
            IsChild = true;
            CanAttack = false;
            isProtected = false;
            Singleton<GameController>.Instance.Life--;
            Singleton<GameController>.Instance.SetLife();
            Singleton<GameController>.Instance.GameBoard.SetGameover();
        }

        else if (c.tag == "Keo")
        {
            KillPlayer();
        }
        else if (c.tag == "Boss" || c.tag == "BossBullet")
        {
            KillPlayer();
        }
        else if (c.tag == "Mons")
        {
            if (BatTu)
            {
                c.GetComponent<Monster>().BulletKillMonster();
            }

            else
            {
                if (_rigd.velocity.y < 0)
                {
                    // Stomp test used by most enemy branches: falling, with the player's origin no
                    // more than 0.28 below the other's. An enemy at y 2.0 is stomped from 1.8 (1.8
                    // >= 1.72) but hurts from 1.7.
                    if ((transform.position.y) >= (c.transform.position.y - 0.28f))
                    {
                        Monster mo = c.GetComponent<Monster>();
                        mo.MonsterDie();

                        // MonsterDie has already run, so a monster with CanKill false is still
                        // told to die while the player also takes damage.
                        if (mo.CanKill)
                        {
                            _rigd.velocity = new Vector2(_rigd.velocity.x, 0);
                            SmallJump(100);
                        }
                        else
                            KillPlayer();
                    }
                    else
                    {

                        // Non-stomp contacts hurt only when the monster's CanAttack is set.
                        if (c.GetComponent<Monster>().CanAttack)
                            KillPlayer();
                    }
                }
                else
                {
                    if (c.GetComponent<Monster>().CanAttack)
                        KillPlayer();
                }

            }
        }
        else if (c.tag == "Monster")
        {
            if (_rigd.velocity.y < 0)
            {
                if ((transform.position.y) >= (c.transform.position.y - 0.28f))
                {
                    c.GetComponent<MonsterBase>().KillMonsterMode1();
                    SmallJump(100);
                }
                else
                {
                    KillPlayer();
                }
            }
            else
            {
                KillPlayer();
            }
        }

        else if (c.tag == "EnemyBullet2")
        {
            if (!BatTu)
            {
                if (_rigd.velocity.y < 0)
                {
                    if ((transform.position.y) >= (c.transform.position.y - 0.28f))
                    {
                        c.GetComponent<EnemyBullet2>().KillEnemyBullet();
                        SmallJump(100);
                    }
                    else
                    {
                        KillPlayer();
                    }
                }
                else
                {
                    KillPlayer();
                }
            }
        }
        else if (c.tag == "EnemyBullet")
        {
            if (!BatTu)
            {
                if (_rigd.velocity.y < 0)
                {
                    if ((transform.position.y) >= (c.transform.position.y - 0.28f))
                    {
                        c.GetComponent<EnemyBullet>().KillEnemyBullet();
                        SmallJump(100);
                    }
                    else
                    {
                        KillPlayer();
                    }
                }
                else
                {
                    KillPlayer();
                }
            }
        }
        else if (c.tag == "Bird")
        {
            if (BatTu)
            {
                c.GetComponent<Monster>().MonsterDie();
            }
            else
            {
                if (_rigd.velocity.y < 0)
                {
                    if ((transform.position.y) >= (c.transform.position.y - 0.28f))
                    {
                        c.GetComponent<Bird>().KillMonster();
                        SmallJump(100);
                    }
                    else
                    {
                        KillPlayer();
                    }
                }
                else
                {
                    KillPlayer();
                }
            }
        }
        else if (c.tag == "Sao")
        {
            Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, 1000, false);
            c.Recycle();
            // BatTu lasts until HideProtect runs 10 s later, since ShowProtect with a value other
            // than 2 plays the large "P1" shield.
            BatTu = true;
            ShowProtect(10);
        }
        else if (c.tag == "HideBox")
        {
            if (_rigd.velocity.y > 0)
            {
                // Only a rising player whose origin is at least 0.28 below the box origin reveals
                // it, which approximates a hit from underneath.
                if ((transform.position.y) <= (c.transform.position.y - 0.28f))
                {
                    c.GetComponent<HiddenBox>().ShowBox();
                }
            }
        }
        else if (c.tag == "Bird2")
        {

            if (BatTu)
            {
                c.GetComponent<Monster>().MonsterDie();
            }
            else
            {
                if (_rigd.velocity.y < 0)
                {
                    if ((transform.position.y) >= (c.transform.position.y - 0.28f))
                    {
                        c.GetComponent<Bird2>().KillMonsterByHit();
                        SmallJump(300);
                    }
                    else
                    {
                        KillPlayer();
                    }
                }
                else
                {
                    KillPlayer();
                }
            }
        }
        else if (c.tag == "Fire")
        {
            if (!BatTu)
            {
                KillPlayer();
            }
        }
        else if (c.tag == "Finish" && !isWin)
        {
            isWin = true;
            SetDiem(c);
            Singleton<GameController>.Instance.ActiveControl(false);
            c.GetComponent<Animator>().Play("FlagDown");

            _velocity.x = 0;
            _rigd.velocity = _velocity;
            // Gravity is switched off so the tween's slide down the pole is not fought by the
            // physics body.
            _rigd.gravityScale = 0;
            _ani.Play("jump_down");
            Singleton<GameController>.Instance.QuaMan = true;
            // Duration is the height above the finish point divided by 3, so the slide runs at 3
            // units/s: from 6 units up it takes 2 s.
            transform.DOMove(Singleton<GameData>.Instance.FinishTrans.transform.position + new Vector3(0, 0.56f), (transform.position.y - Singleton<GameData>.Instance.FinishTrans.transform.position.y) / 3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Setting isPlaying false here stops LimitVelocityMove from overwriting velocity
                // while the walk tween runs.
                isPlaying = false;
                _rigd.gravityScale = 3;
                _ani.Play("walk");
                transform.DOMoveX(Singleton<GameData>.Instance.FinishTrans.transform.position.x + 4.3f, 3).SetEase(Ease.Linear).OnComplete(() =>
                {
                    _rigd.velocity = Vector2.zero;
                    _ani.Play("stand");
                    CreatePhaoHoa();
                    Singleton<GameController>.Instance.CheckSaveTrollMap();
                    // The win board opens 2 s after the walk ends, while the two firework bursts
                    // go off.
                    Invoke("ShowWin", 2f);
                });
            });
        }
        else if (c.tag == "Key" && isWin == false)
        {
            isPlaying = false;
            isWin = true;

            _velocity.x = 0;
            _rigd.velocity = _velocity;
            _ani.Play("walk");

            Singleton<GameController>.Instance.ActiveControl(false);
            // The camera pans 3 units in 1 s while the player walks 5 units in 3 s.
            Camera.main.transform.DOMoveX(Camera.main.transform.position.x + 3, 1);

            transform.DOMoveX(transform.position.x + 5f, 3).SetEase(Ease.Linear).OnComplete(() =>
            {
                _ani.Play("stand");
                _rigd.velocity = Vector2.zero;
                Singleton<GameController>.Instance.NextState();
            });
        }
        else if (c.tag == "Fish")
        {
            // No fall check here: any contact with the origin high enough kills the Fish; lower
            // contact hurts only while it is live.
            if ((transform.position.y) >= (c.transform.position.y - 0.28f))
            {
                c.GetComponent<Fish>().KillMonster();
            }
            else
            {
                if (c.GetComponent<Fish>()._live)
                    KillPlayer();
            }
        }
        else if (c.tag == "Boss2")
        {
            if (_rigd.velocity.y < 0)
            {
                if ((transform.position.y) >= (c.transform.position.y - 0.28f))
                {
                    // Bounces only when AttackBoss returns true.
                    if (c.GetComponent<BossBase>().AttackBoss())
                        SmallJump(120);
                }
                else
                {
                    KillPlayer();
                }
            }
            else
            {
                KillPlayer();
            }
        }
        else if (c.tag == "May")
        {
            if ((transform.position.y) >= (c.transform.position.y - 0.28f))
            {
                c.transform.parent.GetComponent<May>().KillMay();
                SmallJump(100);
            }
            else
            {
                if (c.transform.parent.GetComponent<May>()._live)
                    KillPlayer();
            }
        }

    }

    void CreatePhaoHoa()
    {
        count = 0;
        // First burst after 1 s, then one per second until InitPhaoHoa cancels itself.
        InvokeRepeating("InitPhaoHoa", 1, 1);
    }

    public void InitPhaoHoa()
    {
        count++;
        Vector2 vec;
        for (int i = 0; i < 10; i++)
        {
            // Random.Range with ints excludes the maximum, so x offsets run from -7.00 to 2.99 and
            // y offsets from 3.00 to 5.99.
            vec.x = transform.position.x + UnityEngine.Random.Range(-700, 300) / 100f;
            vec.y = transform.position.y + UnityEngine.Random.Range(300, 600) / 100f;

            Singleton<GameData>.Instance.Firework.Spawn(vec);
        }

        // Ends after the second burst, so a finish gives 20 fireworks in total.
        if (count == 2)
        {
            CancelInvoke("InitPhaoHoa");
        }
    }


    void SetDiem(Collider2D c)
    {
        // Splits the flag's nested "Coll" sprite height into seven bands. FindChild returns null
        // if either child is missing, and the chained call then throws.
        float oneStep = c.transform.FindChild("Coll").FindChild("Coll").GetComponent<SpriteRenderer>().bounds.size.y / 7;
        float diff = transform.position.y - c.transform.position.y;

        int diem = 0;

        // Bands are checked from the top. With a 7-unit sprite oneStep is 1, so grabbing 4.5 above
        // the flag origin passes > 4 and gives 1000; at or below 1 it gives 100.
        if (diff > oneStep * 6)
        {
            diem = 5000;
        }
        else if (diff > oneStep * 5)
        {
            diem = 2000;
        }
        else if (diff > oneStep * 4)
        {
            diem = 1000;
        }
        else if (diff > oneStep * 3)
        {
            diem = 600;
        }
        else if (diff > oneStep * 2)
        {
            diem = 400;
        }
        else if (diff > oneStep * 1)
        {
            diem = 200;
        }
        else
        {
            diem = 100;
        }

        // Remaining game time is added to Score directly; the band points go only to the floating
        // score popup.
        Singleton<GameController>.Instance.Score += TimeCountDown.Instance.GameTime;
        Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, diem, false);
    }

    public void ShowWin()
    {
        Singleton<GameData>.Instance.ResetAll();
        Singleton<GameController>.Instance.GameBoard.SetComplete(true);
    }

    /// <summary>
    /// Runs through a coroutine so the bounce is applied after the next fixed update and is not
    /// overwritten by that step's movement code.
    /// </summary>
    public void SmallJump(int luc = 100)
    {
        StartCoroutine(SetSmallJump(luc));

    }

    public IEnumerator SetSmallJump(int luc)
    {
        yield return new WaitForFixedUpdate();
        // Clearing velocity first makes the bounce height the same whatever the fall speed was.
        _rigd.velocity = Vector2.zero;
        _rigd.AddForce(new Vector2(0, luc));
    }

    public void ABCJump()
    {
        // Same bounce as SmallJump(100), but applied at once instead of after the next fixed
        // update.
        _rigd.velocity = Vector2.zero;
        _rigd.AddForce(new Vector2(0, 100));
    }


    public void HitDone()
    {
        // Ends the jump on a head hit: no further "S1" hits, no air jump and no upward speed.
        _canBreak = false;
        _candoublejump = false;
        _velocity = _rigd.velocity;
        _velocity.y = 0;
        _rigd.velocity = _velocity;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.tag == "BarUpDown")
        {
            // Parenting to the moving bar carries the player along with it; exit returns the
            // player to the scene root.
            transform.SetParent(coll.transform);
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.collider.tag == "BarUpDown")
        {
            transform.SetParent(null);
        }
    }

    public void Attack()
    {
        if(!CanAttack)return;
        // At most three bullets are tracked in Dans at once; further presses do nothing.
        if (Singleton<GameController>.Instance.Dans.Count < 3)
        {
            SoundController.Instance.PlayerSound(SoundController.Instance.Fire);
            var item = Singleton<GameData>.Instance.PlayerBullet.Spawn(transform.position + Vector3.up * 0.45f).transform;
            Singleton<GameController>.Instance.Dans.Add(item.gameObject);
            item.SetParent(Singleton<GameController>.Instance.transform);
            item.localScale = new Vector3(0.55f, 0.55f);
            // Fires in the direction the animation child faces, taken from the sign of its x
            // scale.
            item.GetComponent<Rigidbody2D>().AddForce(_aniTrans.transform.localScale.x > 0 ? new Vector2(350, 0) : new Vector2(-350, 0));
        }
    }

    public void KillPlayer()
    {
        // BatTu and an active shield both ignore damage; only a small, unshielded player loses a
        // life.
        if (BatTu) return;
        if (!isProtected)
        {
            if (IsChild == false)
            {
                // A big player shrinks and gets a 2 s shield, which also stops the same contact
                // from hitting again at once.
                ShowProtect(2);
                SetChild();
                IsChild = true;
                CanAttack = false;
            }
            else
            {
                SoundController.Instance.PlayerSound(SoundController.Instance.PlayerDie);
                Singleton<GameController>.Instance.Life--;
                Singleton<GameController>.Instance.SetLife();
                Singleton<GameController>.Instance.GameBoard.SetGameover();
            }
        }
    }

    public void SetChild()
    {
        SetLayerUp();
        // These clips are played on the Animator on this object, not on _ani on the animation
        // child.
        GetComponent<Animator>().Play("PlayerSmall");
        IsChild = true;
        // Exactly one of the two check objects is active, matching the current size.
        SmallCheck.SetActive(true);
        BigCheck.SetActive(false);
    }

    public void SetBig()
    {
        SetLayerUp();
        IsChild = false;
        GetComponent<Animator>().Play("PlayerBig");
        SmallCheck.SetActive(false);
        BigCheck.SetActive(true);
    }



    public void ButtonDownDown()
    {
        // A 0.01-radius cast with zero direction works as a point overlap test for a pipe under
        // the player's position.
        RaycastHit2D hit = Physics2D.CircleCast(Trans.position, 0.01f, Vector2.zero, 1, PipeMask);
        if (hit.collider != null)
        {
            // In Mode 3 the pipe's OtherMapPipe type decides; a pipe of any other type does
            // nothing.
            if (Singleton<GameData>.Instance.Mode == 3)
            {
                OtherMapPipe pipe = hit.collider.GetComponent<OtherMapPipe>();
                if (pipe.Type == PipeType.enter)
                {
                    PipeMode = PipeType.enter;
                    SlipVertical(hit);
                }
                else if (pipe.Type == PipeType.exit)
                {
                    PipeMode = PipeType.exit;
                    SlipVertical(hit);
                }
            }
            else
            {
                // Other modes need the player's origin to be no more than 0.03 above the bottom of
                // the pipe collider's bounds, measured from its transform. A pipe at y 2 with
                // height 2 gives a limit of 1.03.
                if (((Trans.position.y) <= (hit.collider.transform.position.y - hit.collider.bounds.size.y / 2) + 0.03f))
                {
                    StartChuiOng(hit);
                }
            }
        }

    }


    /// <summary>
    /// Tween duration equals the distance in units, so the slide runs at about one unit per second;
    /// ChuiOng runs when it ends.
    /// </summary>
    void SlipHorizontal(RaycastHit2D hit)
    {
        _isSlipOn = true;
        _order = -5;
        GetComponent<Rigidbody2D>().gravityScale = 0f;
        BigCheck.gameObject.SetActive(false);
        SmallCheck.gameObject.SetActive(false);
        _rigd.velocity = Vector2.zero;
        Trans.DOMoveX(hit.collider.transform.position.x + 0.5f, Vector2.Distance(Trans.position, hit.collider.transform.position + Vector3.right)).OnComplete(() =>
        {
            _isSlipOn = false;
            ChuiOng();
        });
    }

    void SlipVertical(RaycastHit2D hit)
    {
        _isSlipOn = true;
        _order = -5;
        GetComponent<Rigidbody2D>().gravityScale = 0f;
        BigCheck.gameObject.SetActive(false);
        SmallCheck.gameObject.SetActive(false);
        _rigd.velocity = Vector2.zero;
        // Drops all sprite orders by 12 so the player is drawn behind the pipe while sinking.
        SetLayerDown();
        Trans.DOMoveX(hit.collider.transform.position.x, Vector2.Distance(transform.position, hit.collider.transform.position)).OnComplete(() =>
        {
            // After centring on the pipe, the player sinks 1.1 units over 3 s before any teleport.
            Trans.DOMoveY(Trans.transform.position.y - 1.1f, 3f).OnComplete(() =>
            {
                _isSlipOn = false;

                if (Singleton<GameData>.Instance.Mode == 3)
                {
                    if (PipeMode == PipeType.enter)
                    {
                        Trans.position = Singleton<GameData>.Instance.FallTransform.position;
                    }
                    else if (PipeMode == PipeType.exit)
                    {
                        Trans.position = Singleton<GameData>.Instance.SpawnTransform.position;
                    }
                    // Camera snaps to the new x; its y is kept and its z set to -10.
                    Camera.main.transform.position = new Vector3(Trans.position.x, Camera.main.transform.position.y, -10);
                    ReactivePlayer();
                    Singleton<GameController>.Instance.LengMove = 0;
                }
            });
        });
    }




    public void ReactivePlayer()
    {
        // Restores sorting orders that SetLayerDown lowered before resetting state.
        SetLayerUp();
        ResetPlayer(IsChild);
    }



    public void ResetPlayer(bool isChild)
    {



        _rigd.velocity = Vector2.zero;
        isPlaying = true;
        IsChild = isChild;
        BatTu = false;
        isProtected = false;
        _isSlipOn = false;
        // Restores gravity switched off by the finish, pipe and slip sequences.
        GetComponent<Rigidbody2D>().gravityScale = 2.5f;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        if (isChild == false)
        {
            BigCheck.gameObject.SetActive(true);
            SmallCheck.gameObject.SetActive(false);
            // SetBig sets the check objects again and plays "PlayerBig". The small path only
            // toggles the checks and does not change the Animator state.
            SetBig();
        }
        else
        {
            BigCheck.gameObject.SetActive(false);
            SmallCheck.gameObject.SetActive(true);
        }
        _order = 1;
    }

    public void ButtonLeftEnter()
    {
        IsMoveLeft = true;
    }

    public void ButtonRightEnter()
    {
        IsMoveRight = true;
    }

    public void ButtonLeftUp()
    {
        IsMoveLeft = false;
    }

    public void ButtonRightUp()
    {
        IsMoveRight = false;
    }

    public void StartChuiOng(RaycastHit2D hit)
    {
        SoundController.Instance.PlayerSound(SoundController.Instance.ChuiOng);
        Singleton<GameController>.Instance.ChuiVao = true;
        Singleton<GameController>.Instance.ActiveControl(false);
        _rigd.gravityScale = 0;
        BigCheck.SetActive(false);
        SmallCheck.SetActive(false);
        DangChuiDong = true;
        Singleton<GameController>.Instance.QuaMan = true;

        // Centres on the pipe in 0.3 s while the main tween below starts at the same time.
        Trans.DOMoveX(hit.transform.position.x, 0.3f);
        OngChui = hit.collider.GetComponent<ChuiOng>();
        SetLayerDown();
        // Vertical pipes sink the player 1.5 units; others walk it 0.56 units right. Both take 1 s
        // and then call ChuiOng.
        if (!OngChui.OngNgang)
        {
            transform.DOMoveY(transform.position.y - 1.5f, 1F).SetEase(Ease.Linear).OnComplete(ChuiOng);
        }
        else
        {
            _ani.Play("walk");
            transform.DOMoveX(transform.position.x + 0.56f, 1f).SetEase(Ease.Linear).OnComplete(ChuiOng);
        }
    }


    void ChuiOng()
    {
        // A map name without "_" marks ChuiRa. One with "_" also sets state and level numbers.
        if (!OngChui.Map.Contains("_")) Singleton<GameController>.Instance.ChuiRa = true;
        Singleton<GameController>.Instance.MapVao = OngChui.Map;
        if (Singleton<GameController>.Instance.MapVao.Contains("_"))
        {
            // Strips "level" and splits on "_": "level3_2" gives state 3 and level 2. Non-numeric
            // parts make Convert.ToInt32 throw FormatException, and a missing second part throws
            // IndexOutOfRangeException.
            string[] stateLevel = Singleton<GameController>.Instance.MapVao.Replace("level", string.Empty).Split('_');

            Singleton<GameController>.Instance.CurState = Convert.ToInt32(stateLevel[0]);
            Singleton<GameController>.Instance.CurLevel = Convert.ToInt32(stateLevel[1]);
        }

        Singleton<GameController>.Instance.CreateNewLevel();
    }


    public void ShowProtect(int time = 2)
    {
        isProtected = true;
        Protect.SetActive(true);
        // Exactly 2 plays the small "P2" shield; any other duration plays the larger "P1".
        if (time == 2)
        {
            Protect.GetComponent<Animator>().Play("P2");
            Protect.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        }
        else
        {
            Protect.GetComponent<Animator>().Play("P1");
            Protect.transform.localScale = new Vector3(1.4f, 1.4f, 1);
        }

        // Cancelling first means a new shield is not ended early by an older timer.
        CancelInvoke("HideProtect");
        Invoke("HideProtect", time);
    }


    public void HideProtect()
    {
        isProtected = false;
        Protect.SetActive(false);
        // Also ends BatTu, so the "Sao" invulnerability lasts exactly as long as its shield.
        BatTu = false;
    }

    public void TimeOut()
    {
        // Turning off both checks and disabling controls freezes interaction when time runs out.
        BigCheck.SetActive(false);
        SmallCheck.SetActive(false);
        Singleton<GameController>.Instance.ActiveControl(false);
    }

    public void LoxoJump()
    {
        _rigd.velocity = Vector2.zero;
        _candoublejump = false;
        // Marks the jump as an air jump, so neither HigherJump lift nor a further air jump adds to
        // this 425 force.
        _doublejump = true;
        _rigd.AddForce(new Vector2(0, 425));
    }

    public void SetLayerUp()
    {
        foreach (PlayerMesh mesh in PlayerMeshs)
        {
            mesh.Mesh.sortingOrder = mesh.DefaultOrder;
        }
    }

    public void SetLayerDown()
    {
        foreach (PlayerMesh mesh in PlayerMeshs)
        {
            // 12 below the recorded default. SetLayerUp restores the exact values, so repeated
            // calls do not stack.
            mesh.Mesh.sortingOrder = mesh.DefaultOrder - 12;
        }
    }
}
