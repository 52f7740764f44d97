/*
 * Lowers an enemy from a parent object by rope or parachute. Start turns off the NavMeshAgent and
 * chooses the dive animation and prop. Each FixedUpdate moves the enemy down at fallingSpeed and
 * casts a 0.5-unit ray from rayStartPoint; a hit on a Ground-tagged collider switches the agent
 * and Enemy_Controller on, detaches the enemy and, a second later, clears the landing animation.
 */
using UnityEngine.AI;
using UnityEngine;

public class Heli_SkyDive : MonoBehaviour
{
    enum DiveTpye { Rope, Parachute };
    [SerializeField]
    private DiveTpye type;
    NavMeshAgent agent;
    Animator anim;
    Enemy_Controller _enemy;
    Ray ray;
    RaycastHit hit;
    private bool isGroundChecking;
    [SerializeField]
    LineRenderer ropeLine;
    [SerializeField]
    Transform ropeHandPoint;
    [SerializeField]
    Transform ropeJumpPoint;
    [SerializeField]
    float fallingSpeed;
    [SerializeField]
    Transform rayStartPoint;
    [SerializeField]
    Animator parachuteAnim;
    [SerializeField]
    private GameObject CanvasObject;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        _enemy = GetComponent<Enemy_Controller>();
        StartDive();
    }

    void FixedUpdate()
    {
        if (!isGroundChecking) {
            RaycastGroundCheck();
            if (type.Equals(DiveTpye.Rope)) {
                DivingDownRope();
            }
            else if (type.Equals(DiveTpye.Parachute)) {
                DivingDownParachute();
            }
        }
    }

    void StartDive() {
        
        agent.enabled = false;
        anim.SetTrigger("IsRopingDown");


        if (type.Equals(DiveTpye.Rope))
        {
            anim.SetFloat("DiveState_ID", 1);
            ropeLine.gameObject.SetActive(true);
        }
        else {
            anim.SetFloat("DiveState_ID",0);
            parachuteAnim.gameObject.SetActive(true);
            
        }
    }

    void DivingDownRope() {
        transform.Translate(Vector3.down * Time.deltaTime * fallingSpeed);
        // Both rope ends follow the moving points each step, so the rope stretches from the jump
        // point to the hand.
        ropeLine.SetPosition(1, ropeHandPoint.position);
        ropeLine.SetPosition(0, ropeJumpPoint.position);
    }

    void DivingDownParachute() {
        transform.Translate(Vector3.down * Time.deltaTime * fallingSpeed);
    }

    public void RaycastGroundCheck()
    {

        ray = new Ray(rayStartPoint.position,rayStartPoint.transform.forward);
        Debug.DrawRay(rayStartPoint.position, rayStartPoint.forward, Color.blue);
        // Only a collider tagged Ground within 0.5 units along rayStartPoint's forward ends the
        // dive.
        if (Physics.Raycast(ray, out hit, .5f)&& hit.collider.tag.Equals("Ground"))
        {
            SkyDiverOnGround();
            print("Ground");
        }

    }
    void SkyDiverOnGround() {
        // Setting isGroundChecking stops further falling and checks, even if no agent exists and
        // this component stays enabled.
        isGroundChecking = true;
        anim.SetBool("IsLand", true);
        if (agent)
        {
            agent.enabled = true;
            _enemy.enabled = true;
            this.enabled=false;
        }
        if (type.Equals(DiveTpye.Parachute)) {
            parachuteAnim.enabled = true;
        }
        CanvasObject.SetActive(true);
        ropeLine.gameObject.SetActive(false);
        // Detaching leaves the landed enemy independent of its parent's movement.
        gameObject.transform.parent = null;
        Invoke("AfterLandingOnground", 1);
    }

    void AfterLandingOnground() {
        anim.SetBool("IsLand", false);
        parachuteAnim.gameObject.SetActive(false);
    }
}
