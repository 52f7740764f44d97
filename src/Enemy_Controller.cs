/*
 * Drives one enemy soldier on a NavMeshAgent. Start shows the weapon for its start type and begins
 * an idle, walk, cover, alert or boss behaviour. Update is the central state machine over the
 * public flags (Walk, Run, Alert, Enemy_Alert, Move_Left, Move_Right) that coroutines set and
 * clear: patrol between Movement_Points, run to Destination or successive cover points once
 * alerted, then loop Attacking, StandBy and Stand_Idle. Boss mode instead walks toward the player
 * and starts firing within 12 units. Hit and Death apply damage, update the health bar, count the
 * kill and notify the WavesManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using UnityEngine.UI;
using SelnoRel;

public class Enemy_Controller : MonoBehaviour {

    public enum Enemy_StartType { Rifle, Pistol, Rifle_Boss };
    public enum Enemy_Movement { Idle, Walk, Cover, Alert, Boss };
    public enum Enemy_AttackBehaviour { MoveRight, MoveLeft, Sit, StandIdle };
    /// <summary>
    /// Set by the first instance whose Start runs; later enemies leave it unchanged.
    /// </summary>
    public static Enemy_Controller EC;
    public Enemy_StartType EST;
    public Enemy_Movement EM;
    public Enemy_AttackBehaviour E_TB;
    public bool RPG_Attack;

    public int Enemy_AttackMovement;
    /// <summary>
    /// Index of the current patrol target in Movement_Points; Standby_Walk advances it and wraps to
    /// 0 after the last entry.
    /// </summary>
    public int E_pos;
    /// <summary>
    /// Seconds StandBy waits in its Sit and StandIdle steps; Attacking sets it to 1 for strafing
    /// behaviours or to 3 or 4 otherwise before StandBy runs.
    /// </summary>
    private float MT = 3f;
    /// <summary>
    /// Pause used by Stand_Idle and Attacking; Attacking sets it to 1.75 on every run.
    /// </summary>
    private float R_MT;
    public bool Hide_LR;
    public GameObject Destination;
    public GameObject Rifle;
    public GameObject Pistol;
    public GameObject Rifle_Boss;
    public GameObject Bullet;
    public GameObject Missile;
    public GameObject R_Flash;
    public GameObject R_Flash_Boss;
    public GameObject P_Flash;
    public GameObject M_Point;
    
    GameObject Player;
    public GameObject[] Movement_Points;
    public bool Walk;
    public bool Run;
    public bool Move_Left;
    public bool Move_Right;
    public bool Reload_Standing;
    public bool Reload_Sitting;
    public bool Firing;
    public bool Reached_Destination;
    /// <summary>
    /// One-shot request that Update consumes and clears within a frame, turning on Enemy_Alert.
    /// </summary>
    public bool Alert;
    /// <summary>
    /// Lasting combat state; while true, patrol stops resuming and the enemy turns to face the
    /// player.
    /// </summary>
    public bool Enemy_Alert;
    public bool B_hit;
    public bool Dead;
    [SerializeField]
    private float Enemy_Health=100;
    /// <summary>
    /// Full health captured in Awake; the health bar divides by it.
    /// </summary>
    private float Enemy_Start_Health;
    public Animator Enemy_Anim;
    public NavMeshAgent Enemy_Nav;

    [SerializeField]
    private float AlertDistance;
    [SerializeField]
    private Transform[] nextCoverPoint;
    private Transform currentCoverPoint;
    [SerializeField]
    private float coverDelayTime;

    /// <summary>
    /// While true, Update does not advance to the next cover point; nextCoverPointDelay clears it
    /// after coverDelayTime.
    /// </summary>
    private bool hasNextPoint;
    /// <summary>
    /// False until the first alert has been handled, then true from then on.
    /// </summary>
    private bool needCoverPoint;
    [SerializeField]
    private float damageMultiplier;
    [SerializeField]
    private float walkSpeed;
    [SerializeField]
    private float runSpeed;
    [SerializeField]
    private Image healthSprite;
    public AudioClip[] Sound;
    [SerializeField]
    private bool isLastAttackEnemy;
    private bool isLookRotation;
    RaycastHit hit;
    Ray ray;

    [SerializeField]
    private Transform rayPoint;
    /// <summary>
    /// Next entry of nextCoverPoint to use; it only grows, so each cover point is used once.
    /// </summary>
    private int index;
    /// <summary>
    /// Makes the boss stop and start firing only the first time it comes within 12 units.
    /// </summary>
    private bool once;

    /// <summary>
    /// Awake runs before Start and before any hit, so the inspector value is saved as full health.
    /// </summary>
    void Awake()  {
        Enemy_Start_Health = Enemy_Health;
    }

    // Use this for initialization
    void Start()  {

        if (EC == null) {
            EC = this;
        }

        Enemy_Anim = gameObject.GetComponent<Animator>();
        Enemy_Nav = gameObject.GetComponent<NavMeshAgent>();
        // Player must be set before Decide_EnemyBehaviour, because BossFight routes to the
        // player's position.
        Player = GameController.Instance.mainController;
        Decide_EnemyBehaviour();
        if(Alert && SoundController.Instance)
        {
            SoundController.Instance.EnemySounds();
        }
    }

    public void Enemy_Walk()  {
        Walk = true;
        // With no patrol points the agent gets no new destination or speed, though the Walk
        // trigger still fires.
        if (Movement_Points.Length>0)
        {
            Enemy_Nav.SetDestination(Movement_Points[E_pos].transform.position);
            Enemy_Nav.speed = walkSpeed;
        }
        Enemy_Anim.SetTrigger("Walk");
    }

    public void Decide_EnemyBehaviour()  {
        print("aaaa "+EST.GetHashCode());
        // Picks which weapon object shows and sets the animator's EnemyType (0 rifle, 1 pistol);
        // Rifle_Boss leaves EnemyType as it was.
        switch (EST)  {
            case Enemy_StartType.Rifle:
                Enemy_Anim.SetInteger("EnemyType", 0);
                Rifle.SetActive(true);
                Pistol.SetActive(false);
                Rifle_Boss.SetActive(false);
                break;

            case Enemy_StartType.Pistol:
                Enemy_Anim.SetInteger("EnemyType", 1);
                Pistol.SetActive(true);
                Rifle.SetActive(false);
                Rifle_Boss.SetActive(false);
                break;

            case Enemy_StartType.Rifle_Boss:
                Pistol.SetActive(false);
                Rifle.SetActive(false);
                Rifle_Boss.SetActive(true);
                if(SoundController.Instance)
                {
                    SoundController.Instance.EnemySounds();
                }
                break;
        }

        // Chooses the opening animation and behaviour from the movement mode.
        switch (EM) {
            case Enemy_Movement.Idle:
                Enemy_Anim.SetTrigger("Idle");
                break;

            case Enemy_Movement.Walk:
                Enemy_Walk();
                break;

            case Enemy_Movement.Cover:
                Enemy_Anim.SetTrigger("TakeCover");
                break;

            case Enemy_Movement.Alert:
                Enemy_Anim.SetTrigger("Idle");
                // Alert mode raises Alert through the coroutine, so Update sends the enemy to its
                // Destination on a later frame.
                StartCoroutine(Alert_Enemy());
                break;

            case Enemy_Movement.Boss:
                BossFight();
                break;

        }
    }

    /// <summary>
    /// The destination is the player's position at this moment only; nothing here refreshes it. The
    /// sight check runs only if rayPoint is assigned.
    /// </summary>
    void BossFight() {
        Enemy_Anim.SetTrigger("TakeCover");
        Enemy_Anim.SetTrigger("Walk_Boss");
        Enemy_Nav.SetDestination(Player.transform.position);
        Enemy_Nav.speed = 1.5f;
        if (rayPoint) {
            StartCoroutine(CheckToPlayerDetacted(2f));
        }
    }

    IEnumerator CheckToPlayerDetacted(float delay) {
        // Aims rayPoint at the player and casts up to 100 units. A first hit on layer 15 switches
        // to the walking animation and turns on facing the player; any other hit switches to
        // running without facing; no hit keeps the previous state.
        rayPoint.LookAt(Player.transform);
        if (Physics.Raycast(rayPoint.position, rayPoint.forward,out hit,100)) {
            if (hit.collider.gameObject.layer == 15) {
                Enemy_Anim.SetTrigger("Walk_Boss");
                isLookRotation = true;
            }
            else {
                Enemy_Anim.SetTrigger("Run");
                isLookRotation = false;
            }
        }
        yield return new WaitForSeconds(delay);
        StopCoroutine("CheckToPlayerDetacted");
        // Each pass starts a fresh copy of itself after the wait, so the check repeats every 2
        // seconds until StopAllCoroutines or destruction ends it.
        StartCoroutine(CheckToPlayerDetacted(2f));
    }

    public IEnumerator Alert_Enemy() {
        // WaitForSeconds(0) still defers setting Alert to a later frame.
        yield return new WaitForSeconds(0);

        if (!Alert) {
            Alert = true;
        }
    }

    void Update  () {
      // During game over or after death nothing below runs: no turning, moving or new alerts.
      if (RFPSUIController.SharedInstance.isGameOver || Dead)
      {
        return;
      }

      if (EM.Equals(Enemy_Movement.Boss)) {   
            if (isLookRotation) {
                Vector3 relativePos = Player.transform.position - gameObject.transform.position;
                relativePos.y = 0;
                Quaternion rotation = Quaternion.LookRotation(relativePos);
                // t is 100 times deltaTime, about 1.67 at 60 fps; Quaternion.Lerp clamps t to 1,
                // so the turn completes in one frame at any rate up to 100 fps.
                gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, rotation, 100 * Time.deltaTime);
                Enemy_Anim.bodyRotation.SetLookRotation(relativePos);
            }
            // Within 12 units the boss halts, gives animator layer 1 full weight and starts its
            // firing state.
            if (Vector3.Distance(transform.position, Player.transform.position) <= 12.0f && !once) {
                Enemy_Nav.speed = 0;
                Enemy_Anim.SetLayerWeight(1, 1);
                Enemy_Anim.SetBool("Shoot_Boss", true);
                once = true;
            }

        }
        else {
            if (Walk) {
                if (!Enemy_Alert) {
                    // On reaching a patrol point (0.5 units left), idle there; clearing Walk keeps
                    // Standby_Walk from starting again on later frames until Enemy_Walk sets it.
                    if (Enemy_Nav.remainingDistance <= .5f) {
                        StartCoroutine(Standby_Walk());
                        Walk = false;
                    }
                }
            }

            if (Alert) {
                StopCoroutine(Standby_Walk());
                // Turning off root motion also arms the interrupt path in Hit, which runs only
                // while applyRootMotion is false.
                Enemy_Anim.applyRootMotion = false;
                if (EM.Equals(Enemy_Movement.Alert)) {
                    // needCoverPoint is false on the first alert, so that run uses the Destination
                    // already set; each later alert takes the next entry in nextCoverPoint.
                    // A step to a cover point turns the agent back on (StandBy turns it off).
                    if (index < nextCoverPoint.Length && needCoverPoint) {
                        currentCoverPoint = nextCoverPoint[index];
                        index++;
                        Destination = currentCoverPoint.gameObject;
                        Enemy_Nav.enabled = true;
                    }
                    if (Destination != null && Enemy_Nav.enabled) {
                        print("compliler is coming here");
                        Enemy_Nav.speed = runSpeed;
                        Enemy_Nav.SetDestination(Destination.transform.position);
                        Start_Attack();                   
                        // The run to Destination holds the first cover step back by coverDelayTime.
                        if (!needCoverPoint) {
                            hasNextPoint = true;
                            StartCoroutine(nextCoverPointDelay(coverDelayTime));
                        }
                    }
                }
                else {
                    // Idle, Walk and Cover modes drop any running coroutine and go straight into
                    // the Attacking and StandBy loop where they stand.
                    StopAllCoroutines();
                    StartCoroutine(Attacking());
                }
                // After either path the request is spent, and every later alert counts as a
                // cover-point step.
                Enemy_Alert = true;
                Alert = false;
                needCoverPoint = true;

            }


            if (Move_Right) {
                // Translate works in local space by default, so Move_Right slides along the
                // enemy's own -x at 1 unit per second and Move_Left along +x.
                gameObject.transform.Translate(Vector3.left * 1 * Time.deltaTime);
            }

            if (Move_Left) {
                gameObject.transform.Translate(Vector3.right * 1 * Time.deltaTime);
            }

            if (Run) {
                Walk = false;
                // Uses straight-line distance to Destination, not the agent's remainingDistance,
                // so Destination must be set whenever Run is true; arrival starts the attack loop
                // once.
                if (!Dead && Enemy_Nav.enabled && Vector3.Distance(transform.position, Destination.transform.position) <= .15f) {
                    print("jordan here remaining dis less he 0.15");
                    StartCoroutine(Attacking());
                    Run = false;
                }
            }

            // Once alerted and stopped or arrived, turns toward the player on the horizontal plane
            // only, since y is zeroed.
            if (Enemy_Alert && (!Enemy_Nav.isActiveAndEnabled || Enemy_Nav.remainingDistance<=.15f)) {
                Vector3 relativePos = Player.transform.position - gameObject.transform.position;
                relativePos.y = 0;
                Quaternion rotation = Quaternion.LookRotation(relativePos);
                gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, rotation, 100 * Time.deltaTime);
            }
            else if (EM.Equals(Enemy_Movement.Walk) && Enemy_Alert) {
                Vector3 relativePos = Player.transform.position - gameObject.transform.position;
                relativePos.y = 0;
                Quaternion rotation = Quaternion.LookRotation(relativePos);
                gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, rotation, 100 * Time.deltaTime);
            }


            // Coming within AlertDistance only schedules Alert; Enemy_Alert stays false until
            // Update consumes it.
            if (Vector3.Distance(transform.position, Player.transform.position) <= AlertDistance && !Enemy_Alert) {
                StartCoroutine(Alert_Enemy());
            }
            else if (nextCoverPoint.Length > 0 && !hasNextPoint && index < nextCoverPoint.Length && Enemy_Alert) {
                print("geting next level call");
                StopAllCoroutines();
                hasNextPoint = true;
                Enemy_Alert=false;
                Alert = true;
                StopCoroutine(StandBy());
                StopCoroutine(Attacking());
                StopCoroutine(Stand_Idle());
                StartCoroutine(nextCoverPointDelay(coverDelayTime));
            }            
        }
    }

    IEnumerator nextCoverPointDelay(float delay) {
        // Clears hasNextPoint after the delay so Update may move to the next cover point.
        yield return new WaitForSeconds(delay);
        hasNextPoint = false;
        StopCoroutine("nextCoverPointDelay");
    }
    

    IEnumerator Standby_Walk() {
        // Halts and idles 3 seconds, then moves to the next point; with 3 points E_pos goes 0, 1,
        // 2, 0. Walking resumes only if no alert began during the wait.
        Enemy_Anim.SetTrigger("Idle");
        Enemy_Nav.speed = 0;
        yield return new WaitForSeconds(3f);
        if(E_pos < Movement_Points.Length - 1) {
            E_pos++;
            
        }
        else {
            E_pos = 0;
            
        }
        if (!Enemy_Alert) {
            Enemy_Walk();
        }
    }

    public void Start_Attack()
    {
        // Run makes Update watch for arrival at Destination.
        Run = true;
        Enemy_Anim.SetTrigger("Run");
        if(SoundController.Instance)
            SoundController.Instance.EnemySounds();
    
    }

    /// <summary>
    /// Enemies without patrol points turn their agent off here; BecomeUnaware only turns it back on
    /// when patrol points exist, and a step to the next cover point turns it on.
    /// </summary>
    IEnumerator  StandBy()  {
        // With no patrol points the enemy stays put during its attack loop.
        if (Movement_Points.Length <= 0)
        {
            Enemy_Nav.enabled = false;
        }
        switch (E_TB)
        {
            case Enemy_AttackBehaviour.MoveLeft:
                // Strafes for 1 second (Move_Right moves along local -x), then Stand_Idle brings
                // it back.
                Enemy_Anim.SetTrigger("Move_L");
                Move_Right = true;
                MT = 1f;
                yield return new WaitForSeconds(MT);
                StartCoroutine(Stand_Idle());
                break;

            case Enemy_AttackBehaviour.MoveRight:
                Enemy_Anim.SetTrigger("Move_R");
                Move_Left = true;
                MT = 1f;
                yield return new WaitForSeconds(MT);
                StartCoroutine(Stand_Idle());
                break;

            case Enemy_AttackBehaviour.Sit:
                // Reload poses last MT seconds and then restart Attacking, so Sit and StandIdle
                // loop Attacking and StandBy without end.
                Enemy_Anim.SetTrigger("Reload_Sitting");
                yield return new WaitForSeconds(MT);
                StartCoroutine(Attacking());
                break;

            case Enemy_AttackBehaviour.StandIdle:
                Enemy_Anim.SetTrigger("Reload_Standing");
                yield return new WaitForSeconds(MT);
                StartCoroutine(Attacking());
                break;
        }

    }

    /// <summary>
    /// Reverses the current strafe: idle for R_MT, move the other way for 1 second, then attack.
    /// The first block clears Move_Right before the second check, so at most one block runs; with
    /// neither flag set the loop ends here.
    /// </summary>
    IEnumerator Stand_Idle()  {
        if (Move_Left == true)  {
            Enemy_Anim.SetTrigger("Idle");
            Move_Left = false;
            yield return new WaitForSeconds(R_MT);
            Enemy_Anim.SetTrigger("Move_R");
            Move_Right = true;
            yield return new WaitForSeconds(1f);
            Move_Right = false;
            StartCoroutine(Attacking());
        }

        if (Move_Right == true) {
            Enemy_Anim.SetTrigger("Idle");
            Move_Right = false;
            yield return new WaitForSeconds(R_MT);
            Enemy_Anim.SetTrigger("Move_L");
            Move_Left = true;
            yield return new WaitForSeconds(1f);
            Move_Left = false;
            StartCoroutine(Attacking());
        }

    }

    IEnumerator Attacking()  {

        // Attacks in place for R_MT seconds, then hands over to StandBy, choosing StandBy's wait
        // first.
        Enemy_Anim.SetTrigger("Attack");

        Enemy_Nav.speed = 0;
        if (E_TB == Enemy_AttackBehaviour.MoveLeft || E_TB == Enemy_AttackBehaviour.MoveRight)
        {
            MT = 1f;

        }
        else
        {
            // The int overload excludes the upper bound, so MT is 3 or 4.
            MT = Random.Range(3, 5);
        }
        R_MT = 1.75f;
        yield return new WaitForSeconds(R_MT);
        StopCoroutine("Attacking");
        StartCoroutine(StandBy());

    }

    public void Shoot_Rifle()  {
        if (RFPSUIController.SharedInstance.isGameOver)
        {
            return;
        }
        // Spawns a bullet at the muzzle flash, gives it damageMultiplier as its damage, marks it
        // as an enemy bullet on layer 17 and points it at the player's position at firing time.
        R_Flash.SetActive(true);
        GameObject R_Bullet = Instantiate(Bullet, R_Flash.transform.position, Quaternion.identity);
        R_Bullet.GetComponent<Bullet>().damageValue = damageMultiplier;
        R_Bullet.tag = "Enemy_Bullet";
        R_Bullet.layer = 17;
        Vector3 toPlayer = Player.transform.position - R_Bullet.transform.position;
        toPlayer = toPlayer.normalized;
        R_Bullet.transform.forward = toPlayer;
        // The flash is hidden again 0.05 seconds later by name.
        Invoke("Kill_Flash", .05f);
    }

    public void Shoot_Rifle_Boss() {
      if (RFPSUIController.SharedInstance.isGameOver)
      {
        return;
      }
      // Same as Shoot_Rifle, fired from the boss weapon's flash.
      R_Flash_Boss.SetActive(true);
        GameObject R_Bullet = Instantiate(Bullet, R_Flash_Boss.transform.position, Quaternion.identity);
        R_Bullet.GetComponent<Bullet>().damageValue = damageMultiplier;
        R_Bullet.tag = "Enemy_Bullet";
        R_Bullet.layer = 17;
        Vector3 toPlayer = Player.transform.position - R_Bullet.transform.position;
        toPlayer = toPlayer.normalized;
        R_Bullet.transform.forward = toPlayer;
        Invoke("Kill_Flash_Boss", .05f);
    }

    public void Shoot_Pistol()
    {
        if (RFPSUIController.SharedInstance.isGameOver)
        {
            return;
        }
        // Same as Shoot_Rifle, fired from the pistol's flash.
        P_Flash.SetActive(true);
        GameObject P_Bullet = Instantiate(Bullet, P_Flash.transform.position, Quaternion.identity);
        P_Bullet.GetComponent<Bullet>().damageValue = damageMultiplier;
        P_Bullet.tag = "Enemy_Bullet";
        P_Bullet.layer = 17;
        Vector3 toPlayer = Player.transform.position - P_Bullet.transform.position;
        toPlayer = toPlayer.normalized;
        P_Bullet.transform.forward = toPlayer;
        Invoke("Kill_P_Flash", .05f);
    }

    public void Kill_Flash() {
        R_Flash.SetActive(false);
    }

    public void Kill_P_Flash() {
        P_Flash.SetActive(false);
    }

    public void Kill_Flash_Boss() {
        R_Flash_Boss.SetActive(false);
    }

    public void Hit(float damage, bool headShot = false)
    {
        // Dead stops repeated hits from running Death and counting the kill again.
        if (Dead)
        {
            return;
        }
        // A hit on an unaware enemy raises an alert.
        if (!Enemy_Alert)
        {
            Alert = true;
        }

        // The bar shows the health left of the starting health: a 10-damage hit takes 0.1 of a
        // starting 100.
        healthSprite.fillAmount = (Enemy_Health - damage) / Enemy_Start_Health;

        // Once alerted, a hit interrupts strafing and restarts the attack loop.
        if (!Enemy_Anim.applyRootMotion) {
            MT = 0;
            R_MT = 0;
            Move_Left = false;
            Move_Right = false;
            B_hit = true;
            R_Flash.SetActive(false);
            StopAllCoroutines();
            // Attacking runs up to its first yield at once, so MT and R_MT are reset to its values
            // right away.
            StartCoroutine(Attacking());
            if (E_TB == Enemy_AttackBehaviour.MoveLeft || E_TB == Enemy_AttackBehaviour.MoveRight)
            {
                // Strafing enemies become StandIdle from the first such hit onward.
                E_TB = Enemy_AttackBehaviour.StandIdle;
            }

        }
        // At 1 health or less any hit kills, whatever damage is.
        if (Enemy_Health > 1f) {
            Damage(damage);
            // With 15 health a 10-damage hit leaves 5; the next 10 gives -5 and the enemy dies.
            if (Enemy_Health <= 0f) {
                Death(headShot);
                
                Dead = true;
            }
        }
        else {
            Death(headShot);
            Dead = true;
        }
    }

    public void Damage(float damage)  {
        print("get damage");
        Enemy_Health -= damage;
    }

    public void Death(bool headShot = false)  {
      // Stops all coroutines, disables the BoxCollider and agent, and retags the object so it no
      // longer counts as a live enemy.
      StopAllCoroutines();
      Dead = true;
      gameObject.GetComponent<BoxCollider>().enabled = false;
      Enemy_Nav.enabled = false;
      gameObject.tag = "Dead";
      Enemy_Anim.SetTrigger("Death");
      // Each death reports a kill to the current level, with the headshot flag.
      GameController.Instance.currentLevel.UpdateEnemyKillCount(headShot);
      WavesManager waves = FindObjectOfType<WavesManager>();
      // The wave is told only if this object is in the WavesManager's enemy list.
      if (waves && waves.enemies.Contains(gameObject)) {
        waves.OnEnemyDead();
      }
      // The object stays for 5 seconds with collider and agent already off.
      Destroy(gameObject,5f);
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.CompareTag("Player_Bullet")) {

            // Each player-bullet collision deals a fixed 10 damage, never a headshot.
            Hit(10, false);
        }

        if (collision.gameObject.name.Equals("Player_RPG")) {
            // An object named Player_RPG kills outright, without the Dead check in Hit.
            Death();
        }
    }

    void BecomeUnaware() {
        // Clears both alert flags and plays the PlayerDead animation; patrol resumes with the
        // agent on only if patrol points exist.
        Enemy_Alert = false;
        Alert = false;
        Debug.Log("Event called");
        Enemy_Anim.SetTrigger("PlayerDead");
        if (Movement_Points.Length>0)
        {
            Enemy_Nav.enabled = true;
            Enemy_Walk();
        }
    }
}
