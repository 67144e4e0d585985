/*
 * Drives the one player character of a 2D platform level. Each frame it reads the arrow keys or
 * the on-screen button flags, moves the body along the ground or through the air, handles ground,
 * double and wall jumps and wall grabbing, and drags the camera along. Collision callbacks sort
 * contacts into ground, grab walls (ObjClamp) and blocking walls (ObjObs), which MoveMent and Jump
 * then read; triggers collect coins, bullet refills, checkpoints and stars. Damage from Hit or a
 * diebox contact lowers hp; at zero the Hs panel is offered once before the lose flow, which saves
 * coins to PlayerPrefs. A win contact or CallIgnoreLevel saves the level's dataLevel as JSON and
 * moves the level index forward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the player only after this component has woken; a
    /// second PlayerControl would overwrite it.
    /// </summary>
    public static PlayerControl Instance;

    public BoxCollider2D box;
    Rigidbody2D rb2d;
    Animator animator;
    Renderer ren;

    /// <summary>
    /// Fireball ammo. It starts at 3, is spent by CallBullet, and both refill paths stop at 3, so
    /// it stays in 0..3.
    /// </summary>
    int countBl;
    int coin;
    /// <summary>
    /// Total coin count. It is loaded from PlayerPrefs "coin" in Start and written back only on a
    /// win or a final loss. The setter also pads the shop and HUD labels to six digits, e.g. 42
    /// shows as "000042".
    /// </summary>
    public int Coin
    {
        get { return coin; }
        set
        {
            coin = value;
            UIControl.Instance.txtCoin.text = coin.ToString("000000");
            UIControl.Instance.txtShop.text = coin.ToString("000000");
        }
    }

    int countStar;
    /// <summary>
    /// Stars counted this run. It goes up for stars already saved in data (CheckStar) and for newly
    /// collected ones (CollectStar), and shows as "n/3".
    /// </summary>
    public int CountStar
    {
        get { return countStar; }
        set
        {
            countStar = value;
            UIControl.Instance.txtStar.text = countStar + "/3";
        }
    }
    int score;
    /// <summary>
    /// Run score. The setter mirrors it to the HUD with five-digit padding, e.g. 750 becomes
    /// "00750".
    /// </summary>
    public int Score
    {
        get
        {
            return score;
        }

        set
        {
            score = value;
            UIControl.Instance.txtScore.text = score.ToString("00000");
        }
    }
    /// <summary>
    /// Horizontal input for this frame, always -1, 0 or 1. Update sets it and MoveMent, OutClamp,
    /// OutHit and OutJumpOut read it to choose run or idle.
    /// </summary>
    public int move;
    /// <summary>
    /// Normal of the last ground contact. Grounded movement follows the surface perpendicular to
    /// it; Jump resets it to zero.
    /// </summary>
    Vector2 MoveDirection;

    Vector2 lasPos;
    Vector2 checkpointPos;
    bool isGround;
    bool isLeft;
    bool isRight;
    /// <summary>
    /// True while a mid-air second jump is still available. It is re-armed by any ground or
    /// wall-grab contact, by Hit and by GoToCheckPoint.
    /// </summary>
    bool isDouble;

    /// <summary>
    /// Power-up flags set once in Start from ItemValue: isBounce raises ground jumps, isUseStar
    /// enables the star pointer, and isBullet refills a bullet on each score gain.
    /// </summary>
    bool isBounce;
    bool isUseStar;
    bool isBullet;

    /// <summary>
    /// Invulnerability flag. Hit and the "hitplay" trigger are ignored while it is set, and only
    /// the CountDownHit coroutine clears it.
    /// </summary>
    public bool isHit;
    /// <summary>
    /// True once the Hs second-chance panel has been offered, so the next death goes straight to
    /// the lose flow.
    /// </summary>
    public bool isHS;
    /// <summary>
    /// Walls currently grabbed. Clamp state ends when this list empties through OutClamp.
    /// </summary>
    List<GameObject> ObjClamp;
    /// <summary>
    /// Walls touched ahead of the player. While any remain ahead, MoveMent adds no horizontal
    /// movement.
    /// </summary>
    List<GameObject> ObjObs;
    List<GameObject> listStay;

    public float speed;
    public float hightJump;

    public Transform PosAttack;
    public Transform posJump;
    public Transform canvasScore;
    public Transform starDirection;

    public GameObject bl;
    public GameObject coinEff;
    public GameObject effJump;
    public GameObject fxCheckpoint;
    public GameObject txtCheckpoint;
    public GameObject txtScore;
    public GameObject magnetObj;

    /// <summary>
    /// World x of the screen's left edge, taken once in Start. It is then used as an offset from
    /// the camera's x to bound both the camera lead and the player.
    /// </summary>
    float screenWith;

    /// <summary>
    /// Saved progress for the selected level, holding at least a star array and bestScore, stored
    /// as JSON under "datalevel" plus the level index.
    /// </summary>
    public dataLevel data;
    public int hp;

    public List<TxtScoreControl> listTextScore;

    public bool isWin;
    public int coinLocal;

    /// <summary>
    /// wait is only set by a final diebox death; die is set by a final Hit and by winning. MoveMent
    /// only moves the body in idle or run.
    /// </summary>
    public enum PlayerState
    {
        wait, idle, run, clamp, hit, jumpout, die
    }
    public PlayerState playerState;
    List<StarCntrol> starCntrols;
    /// <summary>
    /// Runs before Start so data and the star list exist before StarCntrol objects call CheckStar.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        rb2d = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        ren = GetComponent<MeshRenderer>();

        starCntrols = new List<StarCntrol>();

        // The key is built from the selected level, e.g. selectlevel 4 reads "datalevel4". A
        // missing or empty entry gives a fresh dataLevel with nothing collected.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("datalevel" + PlayerPrefs.GetInt("selectlevel"))))
        {
            data = new dataLevel();
        }
        else
        {
            data = JsonUtility.FromJson<dataLevel>(PlayerPrefs.GetString("datalevel" + PlayerPrefs.GetInt("selectlevel")));
        }
        isHS = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        countBl = 3;
        checkpointPos = transform.position;
        hp = 3;
        ObjClamp = new List<GameObject>();
        ObjObs = new List<GameObject>();
        listStay = new List<GameObject>();

        Coin = PlayerPrefs.GetInt("coin");
        coinLocal = 0;
        lasPos = transform.position;
        // The camera's position at this moment fixes the value, so later camera moves do not
        // change it.
        screenWith = Camera.main.ScreenToWorldPoint(Vector2.zero).x;
        listTextScore = new List<TxtScoreControl>();

        // An interstitial ad is preloaded only for players whose "removeads" flag is 0; the lose
        // and win flows show it under the same check.
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            AdsControl.Instance.LoadAdsInter("game_play");
        }

        // Each pre-level item follows the same pattern: the ItemValue flag is consumed so it
        // applies to one level only, one unit is taken from its PlayerPrefs stock, and the effect
        // is switched on. Without the flag, the item's HUD indicator is hidden.
        if (ItemValue.isBott)
        {
            ItemValue.isBott = false;
            PlayerPrefs.SetInt("bouncingboot", PlayerPrefs.GetInt("bouncingboot") - 1);
            isBounce = true;
        }
        else
        {
            UIControl.Instance.isBoot.SetActive(false);
        }

        if (ItemValue.isbullet)
        {
            ItemValue.isbullet = false;
            isBullet = true;
            PlayerPrefs.SetInt("revertbullet", PlayerPrefs.GetInt("revertbullet") - 1);
        }
        else
        {
            UIControl.Instance.isBullet.SetActive(false);
        }

        if (ItemValue.isstar)
        {
            ItemValue.isstar = false;
            isUseStar = true;
            PlayerPrefs.SetInt("stardirection", PlayerPrefs.GetInt("stardirection") - 1);
        }
        else
        {
            UIControl.Instance.isStar.SetActive(false);
        }


        if (ItemValue.ismagnet)
        {
            ItemValue.ismagnet = false;
            magnetObj.SetActive(true);
            PlayerPrefs.SetInt("magnet", PlayerPrefs.GetInt("magnet") - 1);
        }
        else
        {
            UIControl.Instance.isMagnet.SetActive(false);
        }
    }

    /// <summary>
    /// Adds points, refills one bullet when the bullet item is active and ammo is below 3, and
    /// shows the points as floating text 0.05 units above pos. If listTextScore holds entries, its
    /// first one is reused; otherwise a new text is instantiated under canvasScore.
    /// </summary>
    public void AddScore(int s, Vector3 pos)
    {
        Score += s;

        if (isBullet)
        {
            if (countBl < 3)
            {
                countBl++;
                UIControl.Instance.ChangeCountBullet(countBl);
            }
        }

        if (listTextScore.Count <= 0)
        {
            GameObject txt = Instantiate(txtScore, canvasScore);
            txt.transform.position = pos + new Vector3(0, 0.05f, 0);
            txt.GetComponent<TxtScoreControl>().Init(s);
        }
        else
        {
            listTextScore[0].transform.position = pos + new Vector3(0, 0.05f, 0);
            listTextScore[0].Init(s);
        }
    }

    /// <summary>
    /// Called per star with its index into data.star. A star saved as collected counts toward
    /// CountStar right away and returns true. Otherwise it joins starCntrols, so the pointer can
    /// aim at it, and false is returned.
    /// </summary>
    public bool CheckStar(StarCntrol st)
    {
        if (data.star[st.index])
        {
            CountStar++;
            return true;
        }
        else
        {
            starCntrols.Add(st);
            return false;
        }
    }
    /// <summary>
    /// Marks the star collected in data, which is saved to PlayerPrefs only on a win. It also stops
    /// the pointer from aiming at it.
    /// </summary>
    public void CollectStar(StarCntrol st)
    {
        data.star[st.index] = true;
        starCntrols.Remove(st);
        CountStar++;
    }


    // Update is called once per frame
    void Update()
    {
        // Any downward speed beyond 0.1 clears the grounded flag; OnCollisionStay2D sets it again
        // on landing.
        if (rb2d.velocity.y <= -0.1f)
        {
            isGround = false;
            animator.SetBool("isGround", isGround);
        }

        if (isUseStar)
        {
            if (starCntrols.Count > 0)
            {
                if (!starDirection.gameObject.activeSelf)
                {
                    starDirection.gameObject.SetActive(true);
                }

                int index = 0;
                // Starting at 100 means a star is only chosen if it is within 100 units. If every
                // star is farther, index stays 0 and the pointer aims at the first one. Because
                // the test is >=, a tie goes to the later star, e.g. distances 4, 4 pick index 1.
                float disOld = 100;
                for (int i = 0; i < starCntrols.Count; i++)
                {
                    if (disOld >= Vector3.Distance(starDirection.position, starCntrols[i].transform.position))
                    {
                        index = i;
                        disOld = Vector3.Distance(starDirection.position, starCntrols[i].transform.position);
                    }
                }

                // Setting right turns the pointer so its local x axis faces the chosen star.
                starDirection.right = starCntrols[index].transform.position - starDirection.position;
            }
            else
            {
                if (starDirection.gameObject.activeSelf)
                {
                    starDirection.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (starDirection.gameObject.activeSelf)
            {
                starDirection.gameObject.SetActive(false);
            }
        }

        // Keyboard keys win over the on-screen buttons, and left wins over right when both are
        // held.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            move = -1;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            move = 1;
        }
        else if (isLeft)
        {
            move = -1;
        }
        else if (isRight)
        {
            move = 1;
        }
        else
        {
            move = 0;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Jump();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            CallBullet();
        }

        // Runs every frame in every state, so the camera follow and screen bound below also apply
        // while clamped or hit.
        MoveMent(move);



    }

    /// <summary>
    /// Button hooks for the on-screen arrows. They only set flags, which Update turns into move
    /// each frame.
    /// </summary>
    public void OnLeftBt()
    {
        isLeft = true;
    }

    public void OutLeftBt()
    {
        isLeft = false;
    }

    public void OnRightBt()
    {
        isRight = true;
    }

    public void OutRightBt()
    {
        isRight = false;
    }

    /// <summary>
    /// Jump acts only in idle/run or clamp. On the ground it gives a full jump. In the air it uses
    /// up the double jump at 2.5/3 of the height, e.g. hightJump 6 gives 5. Otherwise nothing
    /// happens. Horizontal velocity is always zeroed, because walking is done by moving the
    /// transform, not the body.
    /// </summary>
    public void Jump()
    {
        if (playerState == PlayerState.idle || playerState == PlayerState.run)
        {
            if (isGround)
            {
                isGround = false;
                animator.SetBool("isGround", isGround);

                // The bounce boot adds a flat 0.5 to the vertical launch speed of a ground jump
                // only.
                rb2d.velocity = new Vector2(0, hightJump + (isBounce ? 0.5f : 0));
                AudioControl.Instance.Jump();
            }
            else
            if (isDouble)
            {
                isDouble = false;
                isGround = false;

                animator.SetBool("isGround", isGround);


                rb2d.velocity = new Vector2(0, hightJump * 2.5f / 3);

                if (playerState == PlayerState.hit)
                {
                    OutHit();
                }

                animator.Play("Jump_Double");
                AudioControl.Instance.Jump();
            }
            // Cleared so that grounded movement stays still until a new ground contact supplies a
            // normal.
            MoveDirection = Vector2.zero;
        }
        else
        if (playerState == PlayerState.clamp)
        {
            // OutClamp restores gravity and sets run/idle, and then the state is replaced by
            // jumpout. Jumpout stops MoveMent from walking and keeps the wall being left out of
            // ObjObs during the kick-off.
            OutClamp();
            playerState = PlayerState.jumpout;
            if (playerState == PlayerState.hit)
            {
                OutHit();
            }

            animator.Play("Jump_Out", 0, 0);

            if (isGround)
            {
                isGround = false;
                animator.SetBool("isGround", isGround);
                // Kicks away from the wall: facing right, Sign(right.x) is 1, so the x speed is
                // -speed.
                rb2d.velocity = new Vector2(Mathf.Sign(transform.right.x) * -speed, hightJump);
                AudioControl.Instance.Jump();
            }
            else
                   if (isDouble)
            {
                isDouble = false;
                isGround = false;
                animator.SetBool("isGround", isGround);

                if (playerState == PlayerState.hit)
                {
                    OutHit();
                }

                animator.Play("Jump_Double");
                rb2d.velocity = new Vector2(Mathf.Sign(transform.right.x) * -speed, hightJump * 2.5f / 3);
                AudioControl.Instance.Jump();
            }
            MoveDirection = Vector2.zero;
        }
    }

    /// <summary>
    /// Ends a jumpout by choosing run or idle from move. On the ground it restarts the run or idle
    /// animation. In the air it jumps to the last frame of the rising or falling clip, depending on
    /// the sign of vertical speed.
    /// </summary>
    void OutJumpOut()
    {
        if (isGround)
        {
            if (move != 0)
            {
                OnRun();
                if (playerState == PlayerState.hit)
                {
                    OutHit();
                }

                animator.Play("Run", 0, 0);
            }
            else
            {
                OnIdle();
                if (playerState == PlayerState.hit)
                {
                    OutHit();
                }

                animator.Play("Idle", 0, 0);
            }
        }
        else
        {
            if (move != 0)
            {
                OnRun();
            }
            else
            {
                OnIdle();
            }

            if (rb2d.velocity.y > 0)
            {
                if (playerState == PlayerState.hit)
                {
                    OutHit();
                }

                animator.Play("Jump_Up", 0, 1);
            }
            else
            {
                if (playerState == PlayerState.hit)
                {
                    OutHit();
                }

                animator.Play("Jump_Down", 0, 1);
            }
        }
    }



    /// <summary>
    /// Called from Update each frame. Order: drag the camera rig, flip facing and walk when in
    /// idle/run, handle clamp release and slide, update animator, bound the player to the screen,
    /// then copy the rig's chil to the main camera.
    /// </summary>
    void MoveMent(int _move)
    {
        lasPos = transform.position;
        // Camera x leads the player by 0.5 in the facing direction, within minX..maxX. Camera y
        // only moves when the player is more than 0.15 away, e.g. rig y 2.0 and player y 2.3 gives
        // Clamp(2.0, 2.15, 2.45) = 2.15.
        if (transform.right.x < 0)
        {
            CameraControl.Instance.transform.position = new Vector3(Mathf.Clamp(
            Mathf.Clamp(transform.position.x, Camera.main.transform.position.x + screenWith, Camera.main.transform.position.x - screenWith) - 0.5f,
             CameraControl.Instance.minX, CameraControl.Instance.maxX),
              Mathf.Clamp(Mathf.Clamp(CameraControl.Instance.transform.position.y, transform.position.y - 0.15f, transform.position.y + 0.15f),
              CameraControl.Instance.minY, CameraControl.Instance.maxY),
              CameraControl.Instance.transform.position.z);
        }
        else
        {

            CameraControl.Instance.transform.position = new Vector3(Mathf.Clamp(
                  Mathf.Clamp(transform.position.x, Camera.main.transform.position.x + screenWith, Camera.main.transform.position.x - screenWith) + 0.5f,
                  CameraControl.Instance.minX, CameraControl.Instance.maxX),
                   Mathf.Clamp(Mathf.Clamp(CameraControl.Instance.transform.position.y, transform.position.y - 0.15f, transform.position.y + 0.15f),
                   CameraControl.Instance.minY, CameraControl.Instance.maxY),
                   CameraControl.Instance.transform.position.z);
        }

        if (playerState == PlayerState.run || playerState == PlayerState.idle)
        {

            if (_move < 0)
            {
                if (transform.right.x > 0)
                {
                    // A 180 degree turn about y faces left, which makes transform.right.x
                    // negative. That sign is how the rest of the class reads facing.
                    transform.eulerAngles = new Vector2(0, 180);

                    CameraControl.Instance.transform.position = new Vector3(Mathf.Clamp(
                    Mathf.Clamp(transform.position.x, Camera.main.transform.position.x + screenWith, Camera.main.transform.position.x - screenWith) - 0.5f,
                     CameraControl.Instance.minX, CameraControl.Instance.maxX),
                      Mathf.Clamp(Mathf.Clamp(CameraControl.Instance.transform.position.y, transform.position.y - 0.15f, transform.position.y + 0.15f),
                      CameraControl.Instance.minY, CameraControl.Instance.maxY),
                      CameraControl.Instance.transform.position.z);

                    // chil is put where the main camera already is, so the last line of this
                    // method does not snap the view when the lead switches sides.
                    CameraControl.Instance.chil.position = Camera.main.transform.position;
                }
            }
            else
            if (_move > 0)
            {
                if (transform.right.x < 0)
                {
                    transform.eulerAngles = Vector2.zero;
                    CameraControl.Instance.transform.position = new Vector3(Mathf.Clamp(
                       Mathf.Clamp(transform.position.x, Camera.main.transform.position.x + screenWith, Camera.main.transform.position.x - screenWith) + 0.5f,
                       CameraControl.Instance.minX, CameraControl.Instance.maxX),
                        Mathf.Clamp(Mathf.Clamp(CameraControl.Instance.transform.position.y, transform.position.y - 0.15f, transform.position.y + 0.15f),
                        CameraControl.Instance.minY, CameraControl.Instance.maxY),
                        CameraControl.Instance.transform.position.z);

                    CameraControl.Instance.chil.position = Camera.main.transform.position;
                }
            }

            if (ObjObs.Count > 0)
            {
                // Drops walls that are now behind the facing direction. Facing right (right.x 1)
                // with a wall at x 2 and the player at x 3 gives -1, so it is removed. Iterating
                // backwards keeps indices valid while removing.
                for (int i = ObjObs.Count - 1; i >= 0; i--)
                {
                    if ((ObjObs[i].transform.position.x - transform.position.x) / transform.right.x < 0)
                    {
                        ObjObs.RemoveAt(i);
                    }
                }
            }

            if (ObjObs.Count == 0)
            {
                if (isGround)
                {
                    // Moves along the surface tangent (normal.y, -normal.x). Flat ground normal
                    // (0,1) gives (1,0); a slope normal (-0.6,0.8) gives (0.8,0.6), so walking
                    // right climbs. Since Jump zeroes MoveDirection, there is no walking until a
                    // fresh contact.
                    transform.position += new Vector3(_move * speed * MoveDirection.y, _move * speed * -MoveDirection.x) * Time.smoothDeltaTime;
                }
                else
                {
                    transform.position += new Vector3(_move * speed, 0, 0) * Time.smoothDeltaTime;
                }
            }
        }
        else
        if (playerState == PlayerState.clamp)
        {
            // Pushing against the facing direction lets go: facing right (1) with move -1 gives
            // -1, so OutClamp runs. No input maps to 1 and the grab holds.
            if ((move == 0 ? 1 : transform.right.x / move) < 0)
            {
                OutClamp();
            }
        }

        if (playerState == PlayerState.clamp)
        {
            // While grabbing, the player slides down 0.4 units per second with physics velocity
            // held at zero, since gravity is off.
            transform.position += new Vector3(0, -0.4f) * Time.smoothDeltaTime;
            rb2d.velocity = Vector2.zero;
        }

        animator.SetInteger("move", _move);
        animator.SetFloat("velocity", rb2d.velocity.y);

        // Keeps the player within the horizontal span derived from screenWith around the camera.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x + screenWith, Camera.main.transform.position.x - screenWith), transform.position.y, transform.position.z);
        Camera.main.transform.position = CameraControl.Instance.chil.position;
    }

    /// <summary>
    /// Both state setters keep vertical speed and zero horizontal speed, because horizontal motion
    /// comes from MoveMent moving the transform.
    /// </summary>
    void OnIdle()
    {
        playerState = PlayerState.idle;
        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
    }
    void OnRun()
    {
        playerState = PlayerState.run;
        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
    }

    /// <summary>
    /// Picks run or idle from the current input.
    /// </summary>
    void OnJump()
    {
        if (move != 0)
        {
            OnRun();
        }
        else
        {
            OnIdle();
        }
    }

    /// <summary>
    /// True when obj is not grabbed yet, so the same wall is never added twice to ObjClamp.
    /// </summary>
    bool CheckOnClamp(GameObject obj)
    {
        if (ObjClamp.Contains(obj))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Grabbing turns gravity off and zeroes velocity. MoveMent then applies the fixed slide until
    /// OutClamp restores gravityScale 1.
    /// </summary>
    void OnClamp(GameObject obj)
    {
        ObjClamp.Add(obj);
        playerState = PlayerState.clamp;
        rb2d.velocity = Vector2.zero;
        rb2d.gravityScale = 0;
        animator.Play("Clamp", 0, 0);
    }
    /// <summary>
    /// Does nothing unless clamped. With no obj, it releases every grab at once (jump, landing,
    /// reversing input, checkpoint). With an obj, it removes only that wall and releases once no
    /// grabbed wall is left, as when the last one stops touching.
    /// </summary>
    void OutClamp(GameObject obj = null)
    {
        if (playerState == PlayerState.clamp)
        {
            if (obj == null)
            {
                if (move != 0)
                {
                    if (playerState == PlayerState.hit)
                    {
                        OutHit();
                    }

                    OnRun();
                    animator.Play("Run", 0, 0);
                }
                else
                {
                    if (playerState == PlayerState.hit)
                    {
                        OutHit();
                    }

                    OnIdle();
                    animator.Play("Idle", 0, 0);
                }
                ObjClamp.Clear();
                rb2d.gravityScale = 1;
            }
            else
            {
                ObjClamp.Remove(obj);
                if (ObjClamp.Count == 0)
                {
                    if (move != 0)
                    {
                        if (playerState == PlayerState.hit)
                        {
                            OutHit();
                        }

                        OnRun();
                        animator.Play("Run", 0, 0);
                    }
                    else
                    {
                        if (playerState == PlayerState.hit)
                        {
                            OutHit();
                        }

                        OnIdle();
                        animator.Play("Idle", 0, 0);
                    }
                    ObjClamp.Clear();
                    rb2d.gravityScale = 1;
                }
            }
        }
    }

    /// <summary>
    /// Single damage entry while vulnerable. It drops any grab, moves to the "hit" layer, re-arms
    /// jumps and takes 1 hp. With hp left, it plays the hit clip and knocks the player back away
    /// from facing at the double-jump height. At 0 hp, the object is deactivated and either the Hs
    /// panel is shown the first time or the lose flow runs.
    /// </summary>
    public void Hit()
    {

        if (!isHit)
        {
            isHit = true;
            ObjClamp.Clear();
            rb2d.gravityScale = 1;
            isGround = true;
            isDouble = true;
            animator.SetBool("isGround", isGround);
            gameObject.layer = LayerMask.NameToLayer("hit");

            AudioControl.Instance.Hit();

            hp--;

            UIControl.Instance.ChangeImgHp(hp);
            if (hp > 0)
            {
                animator.Play("Hit", 0, 0);
                playerState = PlayerState.hit;

                rb2d.velocity = new Vector2(Mathf.Sign(transform.right.x) * -speed, hightJump * 2.5f / 3);
            }
            else
            {
                playerState = PlayerState.die;
                gameObject.layer = LayerMask.NameToLayer("die");
                gameObject.SetActive(false);

                if (!isHS)
                {
                    isHS = true;
                    UIControl.Instance.Hs.SetActive(true);
                }
                else
                {
                    // Lose flow, repeated in the diebox branch and CloseHS. Coins are saved. For
                    // ad-enabled players on their highest unlocked level, repeated losses there
                    // count up: counts 1 and 2 show the ad and the GO panel, while 3 and 4 show
                    // nextLevelObj instead and skip the rest; 4 also resets the count to 0. A loss
                    // on another level resets the count.
                    PlayerPrefs.SetInt("coin", Coin);
                    if (PlayerPrefs.GetInt("removeads") == 0)
                    {
                        if (PlayerPrefs.GetInt("unlocklevel") == PlayerPrefs.GetInt("selectlevel"))
                        {
                            if (PlayerPrefs.GetInt("loselevel") == PlayerPrefs.GetInt("selectlevel"))
                            {
                                PlayerPrefs.SetInt("countLose", PlayerPrefs.GetInt("countLose") + 1);
                                if (PlayerPrefs.GetInt("countLose") >= 3)
                                {
                                    if (PlayerPrefs.GetInt("countLose") >= 4)
                                    {
                                        PlayerPrefs.SetInt("countLose", 0);
                                    }

                                    UIControl.Instance.nextLevelObj.SetActive(true);
                                    // Returning here leaves the GO panel hidden; CloseNextLevel
                                    // shows it afterwards.
                                    return;
                                }
                            }
                            else
                            {
                                PlayerPrefs.SetInt("loselevel", PlayerPrefs.GetInt("selectlevel"));
                                PlayerPrefs.SetInt("countLose", 0);
                            }
                        }
                        else
                        {
                            PlayerPrefs.SetInt("countLose", 0);
                        }
                        AdsControl.Instance.ShowAdsInter("game_play");
                    }
                    UIControl.Instance.GO.SetActive(true);
                    AudioControl.Instance.Lose();
                    UIControl.Instance.txtScoreLose.text = Score.ToString();
                    UIControl.Instance.txtGoldLose.text = coinLocal.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Returns to run or idle after a hit. It restarts the ground animation or the first frame of
    /// the matching air clip, then starts the blink that ends invulnerability.
    /// </summary>
    void OutHit()
    {
        if (isGround)
        {
            if (move != 0)
            {
                OnRun();

                animator.Play("Run", 0, 0);
            }
            else
            {
                OnIdle();

                animator.Play("Idle", 0, 0);
            }
        }
        else
        {
            if (move != 0)
            {
                OnRun();
            }
            else
            {
                OnIdle();
            }

            if (rb2d.velocity.y > 0)
            {
                animator.Play("Jump_Up", 0, 0);
            }
            else
            {
                animator.Play("Jump_Down", 0, 0);
            }
        }
        StartCoroutine(CountDownHit());
    }

    IEnumerator CountDownHit()
    {
        // 40 steps of 0.03 s give at least 1.2 s of blinking, with the renderer off on even steps.
        // Afterwards the renderer is forced on, hits are accepted again and the layer returns to
        // "player".
        for (int i = 0; i < 40; i++)
        {
            if (i % 2 == 0)
            {
                ren.enabled = false;
            }
            else
            {
                ren.enabled = true;
            }
            yield return new WaitForSeconds(0.03f);
        }
        ren.enabled = true;
        isHit = false;
        gameObject.layer = LayerMask.NameToLayer("player");
    }

    /// <summary>
    /// Fires only when ammo remains. The bullet gets PosAttack to start from.
    /// </summary>
    public void CallBullet()
    {
        if (countBl > 0)
        {
            countBl--;
            UIControl.Instance.ChangeCountBullet(countBl);
            GameObject bullet = Instantiate(bl);
            bullet.GetComponent<BulletPlayer>().Init(PosAttack);
            AudioControl.Instance.FireBall();
        }
    }
    private void OnCollisionStay2D(Collision2D col)
    {
        // A diebox costs 1 hp and, with hp left, moves the player back to the last checkpoint. The
        // final death mirrors Hit but sets wait instead of die.
        if (col.gameObject.tag == "diebox")
        {
            hp--;
            UIControl.Instance.ChangeImgHp(hp);
            isWin = false;
            if (hp > 0)
            {
                GoToCheckPoint();
                AudioControl.Instance.Hit();
            }
            else
            {
                playerState = PlayerState.wait;
                gameObject.layer = LayerMask.NameToLayer("die");
                gameObject.SetActive(false);

                if (!isHS)
                {
                    isHS = true;
                    UIControl.Instance.Hs.SetActive(true);
                }
                else
                {
                    PlayerPrefs.SetInt("coin", Coin);
                    if (PlayerPrefs.GetInt("removeads") == 0)
                    {
                        if (PlayerPrefs.GetInt("unlocklevel") == PlayerPrefs.GetInt("selectlevel"))
                        {
                            if (PlayerPrefs.GetInt("loselevel") == PlayerPrefs.GetInt("selectlevel"))
                            {
                                PlayerPrefs.SetInt("countLose", PlayerPrefs.GetInt("countLose") + 1);
                                if (PlayerPrefs.GetInt("countLose") >= 3)
                                {
                                    if (PlayerPrefs.GetInt("countLose") >= 4)
                                    {
                                        PlayerPrefs.SetInt("countLose", 0);
                                    }

                                    UIControl.Instance.nextLevelObj.SetActive(true);
                                    return;
                                }

                            }
                            else
                            {
                                PlayerPrefs.SetInt("loselevel", PlayerPrefs.GetInt("selectlevel"));
                                PlayerPrefs.SetInt("countLose", 0);
                            }
                        }
                        else
                        {
                            PlayerPrefs.SetInt("countLose", 0);
                        }
                        AdsControl.Instance.ShowAdsInter("game_play");
                    }

                    UIControl.Instance.GO.SetActive(true);
                    AudioControl.Instance.Lose();
                    UIControl.Instance.txtScoreLose.text = Score.ToString();
                    UIControl.Instance.txtGoldLose.text = coinLocal.ToString();
                }
            }
        }

        // The Win panel's active state guards the rewards, so the win contact only pays out once
        // even though it fires every frame of contact.
        if (col.gameObject.tag == "win")
        {
            playerState = PlayerState.die;
            isWin = true;
            gameObject.layer = LayerMask.NameToLayer("enemy");
            if (!UIControl.Instance.Win.activeSelf)
            {
                AudioControl.Instance.Win();
                UIControl.Instance.Win.SetActive(true);

                // The next level unlocks only when the highest unlocked level is beaten; replaying
                // an earlier level unlocks nothing.
                if (PlayerPrefs.GetInt("selectlevel") == PlayerPrefs.GetInt("unlocklevel"))
                {
                    PlayerPrefs.SetInt("unlocklevel", PlayerPrefs.GetInt("unlocklevel") + 1);
                    PlayerPrefs.SetInt("countLose", 0);
                }
                PlayerPrefs.SetInt("coin", Coin);

                if (score > data.bestScore)
                {
                    data.bestScore = score;
                }

                PlayerPrefs.SetString("datalevel" + PlayerPrefs.GetInt("selectlevel"), JsonUtility.ToJson(data));

                // The selected level moves forward after saving, so the key above still names the
                // finished level.
                PlayerPrefs.SetInt("selectlevel", PlayerPrefs.GetInt("selectlevel") + 1);

                UIControl.Instance.txtScoreWin.text = Score.ToString();
                UIControl.Instance.txtGoldWin.text = coinLocal.ToString();
                UIControl.Instance.txtBestScore.text = data.bestScore.ToString();

                // Fills win-screen stars left to right, one per saved star, e.g. stars
                // true,false,true fill slots 0 and 1.
                int earned = 0;
                for (int i = 0; i < data.star.Length; i++)
                {
                    if (data.star[i])
                    {
                        UIControl.Instance.starWin[earned].sprite = UIControl.Instance.sprStar[1];
                        earned++;
                    }
                }
                // The rate prompt appears once, when selectlevel becomes 3, and replaces the ad on
                // that win.
                if (PlayerPrefs.GetInt("rate") == 0 && PlayerPrefs.GetInt("selectlevel") == 3)
                {
                    PlayerPrefs.SetInt("rate", 1);
                    Instantiate(Resources.Load("Rate"), UIControl.Instance.transform);
                }
                else
                {
                    AdsControl.Instance.ShowAdsInter("game_play");
                }
            }
        }
        
        // Contacts are only treated as landing or wall while the player is not rising faster than
        // 0.1.
        if (rb2d.velocity.y < 0.1f)
        {
            if (col.enabled)
            {
                // One contact below player y + 0.145 counts as ground. Its normal steers walking,
                // and a contact within 0.1 of the player's x releases any grab.
                if (col.contacts.Length == 1)
                {
                    if (col.contacts[0].point.y < transform.position.y + 0.145f)
                    {
                        isGround = true;
                        isDouble = true;

                        animator.SetBool("isGround", isGround);
                        MoveDirection = col.contacts[0].normal;


                        if (Mathf.Abs(transform.position.x - col.contacts[0].point.x) <= 0.1f)
                        {
                            OutClamp();    
                        }
                    }
                }
                else
                if (col.contacts.Length == 2)
                {
                    // Two contacts at the same height mean a flat surface edge, handled as ground.
                    // At the same x they mean a vertical wall. Contacts matching in neither
                    // coordinate are ignored here.
                    if (col.contacts[0].point.y == col.contacts[1].point.y)
                    {
                        if (col.contacts[0].point.y < transform.position.y + 0.145f)
                        {
                            isGround = true;
                            isDouble = true;
                            animator.SetBool("isGround", isGround);
                            MoveDirection = col.contacts[0].normal;

                            if (Mathf.Abs(transform.position.x - col.contacts[0].point.x) <= 0.1f)
                            {
                                OutClamp();
                            }
                        }
                    }
                    else
                    if (col.contacts[0].point.x == col.contacts[1].point.x)
                    {
                        // The wall must be ahead in the facing direction. Falling into it while
                        // airborne in idle/run grabs it and counts as a landing, so the double
                        // jump is re-armed.
                        if ((col.contacts[0].point.x - transform.position.x) / transform.right.x > 0)
                        {
                            if (playerState == PlayerState.idle || playerState == PlayerState.run)
                            {
                                if (!isGround)
                                {
                                    if (rb2d.velocity.y < 0)
                                    {
                                        if (CheckOnClamp(col.gameObject))
                                        {
                                            OnClamp(col.gameObject);
                                        }
                                        isGround = true;
                                        isDouble = true;
                                        animator.SetBool("isGround", isGround);
                                    }
                                }
                            }

                            // Walls ahead block walking through ObjObs, except during a jumpout so
                            // the wall being left does not hold the player.
                            if (playerState != PlayerState.jumpout)
                            {
                                if (!ObjObs.Contains(col.gameObject))
                                {
                                    ObjObs.Add(col.gameObject);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (col.enabled)
            {
                if (col.contacts.Length == 2)
                {
                    if (col.contacts[0].point.x == col.contacts[1].point.x)
                    {
                        if ((col.contacts[0].point.x - transform.position.x) / transform.right.x > 0)
                        {
                            if (playerState == PlayerState.idle || playerState == PlayerState.run)
                            {
                                if (!isGround)
                                {
                                    if (rb2d.velocity.y < 0)
                                    {
                                        if (CheckOnClamp(col.gameObject))
                                        {
                                            OnClamp(col.gameObject);
                                        }
                                        isGround = true;
                                        isDouble = true;
                                        animator.SetBool("isGround", isGround);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaving a collider drops it from every contact list. If it was a grabbed wall, this can end
    /// the clamp.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (ObjClamp.Contains(col.gameObject))
        {
            OutClamp(col.gameObject);
        }

        if (ObjObs.Contains(col.gameObject))
        {
            ObjObs.Remove(col.gameObject);
        }

        if (listStay.Contains(col.gameObject))
        {
            listStay.Remove(col.gameObject);
        }
    }

    /// <summary>
    /// Respawn. Any grab is released first so gravity returns. The rig and main camera jump to the
    /// checkpoint keeping their z, and the player is put in the hit state on the "hit" layer.
    /// Contact lists recorded at the old spot are cleared, and OutHit picks run/idle and starts the
    /// blink that later clears isHit.
    /// </summary>
    void GoToCheckPoint()
    {
        OutClamp();
        isHit = true;
        CameraControl.Instance.transform.position = new Vector3(checkpointPos.x, checkpointPos.y, Camera.main.transform.position.z);
        Camera.main.transform.position = new Vector3(checkpointPos.x, checkpointPos.y, Camera.main.transform.position.z);
        transform.position = checkpointPos;
        isHit = true;
        rb2d.gravityScale = 1;
        isGround = true;
        isDouble = true;
        animator.SetBool("isGround", isGround);
        gameObject.layer = LayerMask.NameToLayer("hit");
        playerState = PlayerState.hit;

        isHit = true;

        ObjObs.Clear();
        ObjClamp.Clear();
        listStay.Clear();

        OutHit();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Destroy takes effect at the end of the frame, so col.transform is still readable below.
        // Each coin adds 1 to the saved total and to this run's coinLocal, plus 50 points.
        if (col.gameObject.tag == "coin")
        {
            Destroy(col.gameObject);

            Coin += 1;
            coinLocal += 1;
            Instantiate(coinEff, col.transform.position, Quaternion.identity);

            AudioControl.Instance.Coin();

            AddScore(50, col.transform.position);
        }

        if (col.gameObject.tag == "itembullet")
        {
            Destroy(col.gameObject);

            if (countBl < 3)
            {
                countBl++;
                UIControl.Instance.ChangeCountBullet(countBl);
            }

            AudioControl.Instance.Coin();
            Instantiate(coinEff, col.transform.position, Quaternion.identity);
        }

        if (col.gameObject.tag == "hitplay" && !isHit)
        {
            Hit();
        }

        if (col.gameObject.tag == "checkpoint")
        {
            Destroy(col.gameObject);
            // The checkpoint's position becomes the respawn point. Its floating text is placed at
            // the matching screen point under the first child of the UI.
            checkpointPos = col.transform.position;
            Instantiate(coinEff, col.transform.position, Quaternion.identity);

            GameObject txt = Instantiate(txtCheckpoint, UIControl.Instance.transform.GetChild(0));
            txt.transform.position = Camera.main.WorldToScreenPoint(col.transform.position);
        }

        if (col.gameObject.tag == "tur")
        {
            col.gameObject.GetComponent<turControl>().Show();
            AudioControl.Instance.Button();
        }

        // Collecting is left to the StarCntrol; this only spawns the effect.
        if (col.gameObject.tag == "star")
        {
            col.gameObject.GetComponent<StarCntrol>().Collect();
            Instantiate(fxCheckpoint, col.transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Lets other objects drop themselves from the wall lists, so they no longer block walking or
    /// count as grabbed.
    /// </summary>
    public void RemoveOnList(GameObject a)
    {
        if (ObjClamp.Contains(a))
        {
            ObjClamp.Remove(a);
        }

        if (ObjObs.Contains(a))
        {
            ObjObs.Remove(a);
        }
    }

    /// <summary>
    /// Second chance: 1 hp, reactivation and a checkpoint respawn. isHS stays true, so the next
    /// death runs the lose flow.
    /// </summary>
    public void HSFun()
    {
        hp = 1;
        rb2d.velocity = Vector2.zero;
        gameObject.SetActive(true);
        UIControl.Instance.ChangeImgHp(hp);
        GoToCheckPoint();
        UIControl.Instance.Hs.SetActive(false);
    }
    /// <summary>
    /// Declining the second chance runs the same lose flow as a final death.
    /// </summary>
    public void CloseHS()
    {
        isHS = true;
        UIControl.Instance.Hs.SetActive(false);
        isWin = false;
        PlayerPrefs.SetInt("coin", Coin);
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            if (PlayerPrefs.GetInt("unlocklevel") == PlayerPrefs.GetInt("selectlevel"))
            {
                if (PlayerPrefs.GetInt("loselevel") == PlayerPrefs.GetInt("selectlevel"))
                {
                    PlayerPrefs.SetInt("countLose", PlayerPrefs.GetInt("countLose") + 1);
                    if (PlayerPrefs.GetInt("countLose") >= 3)
                    {
                        if (PlayerPrefs.GetInt("countLose") >= 4)
                        {
                            PlayerPrefs.SetInt("countLose", 0);
                        }

                        UIControl.Instance.nextLevelObj.SetActive(true);
                        return;
                    }

                }
                else
                {
                    PlayerPrefs.SetInt("loselevel", PlayerPrefs.GetInt("selectlevel"));
                    PlayerPrefs.SetInt("countLose", 0);
                }
            }
            else
            {
                PlayerPrefs.SetInt("countLose", 0);
            }
            AdsControl.Instance.ShowAdsInter("game_play");
        }

        UIControl.Instance.GO.SetActive(true);
        AudioControl.Instance.Lose();
        UIControl.Instance.txtScoreLose.text = Score.ToString();
        UIControl.Instance.txtGoldLose.text = coinLocal.ToString();
    }

    /// <summary>
    /// Same rewards as the win contact, but it does not save coins to PlayerPrefs, show an ad or
    /// change playerState.
    /// </summary>
    public void CallIgnoreLevel()
    {
        if (!UIControl.Instance.Win.activeSelf)
        {
            AudioControl.Instance.Win();
            UIControl.Instance.Win.SetActive(true);

            if (PlayerPrefs.GetInt("selectlevel") == PlayerPrefs.GetInt("unlocklevel"))
            {
                PlayerPrefs.SetInt("unlocklevel", PlayerPrefs.GetInt("unlocklevel") + 1);
                PlayerPrefs.SetInt("countLose", 0);
            }

            if (score > data.bestScore)
            {
                data.bestScore = score;
            }

            PlayerPrefs.SetString("datalevel" + PlayerPrefs.GetInt("selectlevel"), JsonUtility.ToJson(data));

            PlayerPrefs.SetInt("selectlevel", PlayerPrefs.GetInt("selectlevel") + 1);

            UIControl.Instance.txtScoreWin.text = Score.ToString();
            UIControl.Instance.txtGoldWin.text = coinLocal.ToString();
            UIControl.Instance.txtBestScore.text = data.bestScore.ToString();

            int earned = 0;
            for (int i = 0; i < data.star.Length; i++)
            {
                if (data.star[i])
                {
                    UIControl.Instance.starWin[earned].sprite = UIControl.Instance.sprStar[1];
                    earned++;
                }
            }
            if (PlayerPrefs.GetInt("rate") == 0 && PlayerPrefs.GetInt("selectlevel") == 3)
            {
                PlayerPrefs.SetInt("rate", 1);
                Instantiate(Resources.Load("Rate"), UIControl.Instance.transform);
            }
        }
    }

    /// <summary>
    /// Shows the GO panel that the lose flow skipped when it opened nextLevelObj.
    /// </summary>
    public void CloseNextLevel()
    {
        UIControl.Instance.GO.SetActive(true);
        AudioControl.Instance.Lose();
        UIControl.Instance.txtScoreLose.text = Score.ToString();
        UIControl.Instance.txtGoldLose.text = coinLocal.ToString();
    }
}
