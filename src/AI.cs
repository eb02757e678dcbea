using UnityEngine;
using UnityEngine.AI;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Per-troop controller for health display, state materials, targeting, attacking and the death
/// sequence. Player and enemy troops both use it; enemies also carry an EnemyMovement.
/// </summary>
public class AI : MonoBehaviour
{
    [Header("Troop Data")]
    public int maxHp = 100;
    /// <summary>
    /// Overwritten with maxHp in Start, so the Inspector value only matters before the first frame.
    /// </summary>
    public int hp = 0;

    [Header("Troop Display")]
    public Canvas healthCanvas;
    public Image  healthBar;
    public TextMeshProUGUI troopName;
    public TextMeshProUGUI healthText;
    public GameObject indicator;

    [Header("Troop State")]
    public Allegiance allegiance;
    public Material idleMat;
    public Material selectedMat;
    public Material engagedMat;

    /// <summary>
    /// Kept as a pair: SetTarget sets or clears target and targetAi together.
    /// </summary>
    [Header("AI's Enemy")]
    private GameObject target;
    private AI targetAi;

    [Header("AI Components")]
    private SkinnedMeshRenderer skinRend;
    private Rigidbody rBody;
    private MeshRenderer myRend;
    private NavMeshAgent agent;
    private DamageSystem dSystem;
    private EnemyMovement eMove;
    private Animator animator;

    [Header("AI Data")]
    private State curState;
    private ItemPoint point;
    /// <summary>
    /// True while this troop is on its point's head count. Entering Engaged takes it off and
    /// leaving Engaged puts it back, so repeated state updates leave the count as it is.
    /// </summary>
    private bool counted;
    /// <summary>
    /// Toggled by UpdateConstraints on every call, so calls must come in freeze/unfreeze pairs.
    /// </summary>
    private bool frozen;
    /// <summary>
    /// Set when a melee exchange starts and cleared when the target disappears; it separates the
    /// first hit from follow-up hits in CheckAttack.
    /// </summary>
    [HideInInspector]
    public bool attacking;
    Vector3 previousPosition = new Vector3();
    private bool chosenAnim = false;
    PlayerController player;
    AnimAudio animAudio;

    // Start is called before the first frame update
    void Start()
    {
        // A renderer assigned in the Inspector is kept; otherwise the first skinned mesh in the
        // children is used.
        if (skinRend == null)
            skinRend = GetComponentInChildren<SkinnedMeshRenderer>();

        // Only non-player troops look up EnemyMovement; player troops leave eMove null, and
        // ResetMovement checks allegiance before using it.
        if (allegiance != Allegiance.Player)
            eMove = GetComponent<EnemyMovement>();

        hp = maxHp;
        myRend = GetComponent<MeshRenderer>();
        agent = GetComponent<NavMeshAgent>();
        dSystem = GetComponent<DamageSystem>();
        rBody = GetComponent<Rigidbody>();
        animator = GetComponentInChildren<Animator>();
        // Needs an object named exactly "Player" carrying a PlayerController in the scene.
        player = GameObject.Find("Player").GetComponent<PlayerController>();
        animAudio = GetComponentInChildren<AnimAudio>();
        // The craft system sets the object name before Start runs, so the label shows the chosen
        // troop name.
        troopName.text = name;
        healthText.text = string.Format("{0}/{1}", hp, maxHp);
        // Seeds the position so the first GetMovement sample measures one frame of travel, not
        // travel from the origin.
        previousPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Movement is sampled before Death so the speed parameter is current on the frame the
        // troop dies.
        GetMovement();
        // Death runs before CheckAttack. Once Death destroys this component, later frames stop
        // calling Update.
        Death();
        CheckAttack();
        UpdateHealth();
    }

    // Update the health UI
    void UpdateHealth()
    {
        healthBar.fillAmount = (hp * 1f) / maxHp;
        healthText.text = string.Format("{0}/{1}", hp, maxHp);

        healthCanvas.transform.LookAt(Camera.main.transform);
        float yRot = healthCanvas.transform.rotation.y;

        if (yRot > -90f)
        {
            yRot = -90f;
            return;
        }
        if (yRot < 90f)
            yRot = 90f;
    }

    // Fades the model out and destroys it
    public void Death()
    {
        // hp can go below zero because DamageSystem subtracts without clamping, so the check is <=
        // 0.
        if (hp <= 0)
        {
            // The death variant is picked only once. Death can run more than once before
            // destruction takes effect, and picking again would flip the animation.
            if (!chosenAnim)
            {
                // The int overload excludes its upper bound, so this yields 0 or 1.
                animator.SetFloat("DeathAnim", Random.Range(0, 2));
                chosenAnim = true;
            }
            animator.SetBool("Death", true);
            

            // Takes this troop off the capture point's head count so the point can change hands.
            if (point != null)
            {
                point.UpdateCount(allegiance, -1);
            }

            // Returns the troop to Idle and its idle material before the components are removed;
            // UpdateStateMat still needs myRend and point.
            curState = State.Idle;
            UpdateStateMat();
            // Removing this script, the agent, colliders and rigidbody leaves only the animated
            // model as a corpse.
            Destroy(this);
            Destroy(agent);
            Destroy(gameObject.GetComponent<BoxCollider>());
            Destroy(gameObject.GetComponent<Rigidbody>());
            healthCanvas.gameObject.SetActive(false);
            Destroy(indicator);

            if (allegiance != Allegiance.Player)
            {
                // These components exist only on enemies.
                Destroy(gameObject.GetComponent<EnemyMovement>());
                Destroy(gameObject.GetComponent<SphereCollider>());
            }
        }
    }

    // Checks if an attack should happen
    public void CheckAttack()
    {
        if (curState == State.Engaged && targetAi != null)
        {
            // Stays 0 if target has been destroyed. That puts it in range, so the troop stops
            // rather than chasing.
            float distance = 0f;
            if (target != null)
                distance = Vector3.Distance(transform.position, target.transform.position);

            if (distance <= dSystem.attackRange && !attacking)
            {
                // Setting the destination to the current position halts pathing for the exchange.
                agent.SetDestination(transform.position);
                transform.LookAt(target.transform);
                // Makes the victim fight back against this troop straight away.
                targetAi.SetTarget(gameObject);
                targetAi.SetState(State.Engaged);
                dSystem.Attack(animator);
                attacking = true;
                // First contact freezes the rigidbody and agent; the release happens in the branch
                // below when the target is gone.
                UpdateConstraints();
                animAudio.PlayEngage();
            }
            else if (distance > dSystem.attackRange)
            {
                agent.SetDestination(target.transform.position);
            }
            else if (distance <= dSystem.attackRange && attacking)
            {
                dSystem.Attack(animator);
                transform.LookAt(target.transform);
            }   
        }
        else
        if (curState == State.Engaged && targetAi == null)
        {
            SetTarget(null);
            SetState(State.Idle);
            // Undoes the freeze applied when the fight started; a troop whose target went before
            // they met was never frozen.
            if (frozen)
                UpdateConstraints();
            UpdateStateMat();
            attacking = false;
            if (allegiance != Allegiance.Player)
                ResetMovement();
            else
                player.ResetTroop();
        }
    }

    // Updates the material to be the correct state material
    public void UpdateStateMat()
    {
        switch (curState)
        {
            case State.Selected:
                myRend.material = selectedMat;
                if (skinRend != null)
                    skinRend.material = selectedMat;
                if (point != null && !counted)
                    point.UpdateCount(allegiance, 1);
                break;
            case State.Idle:
                myRend.material = idleMat;
                if (skinRend != null)
                    skinRend.material = idleMat;
                if (point != null && !counted)
                    point.UpdateCount(allegiance, 1);
                break;
            case State.Engaged:
                myRend.material = engagedMat;
                if (skinRend != null)
                    skinRend.material = engagedMat;
                if (point != null && counted)
                    point.UpdateCount(allegiance, -1);
                break;
        }
        counted = curState != State.Engaged;
    }

    // Returns true if the allegiance is the same
    public bool CheckAllegiance(Allegiance all)
    {
        if (allegiance == all)
            return true;
        else
            return false;
    }

    // Sets a reference to the item point, or clears it with null when the troop leaves
    public void SetPoint(GameObject itemPoint)
    {
        // The point takes one off when a troop leaves, so one taken off while Engaged goes back.
        if (point != null && !counted)
            point.UpdateCount(allegiance, 1);
        // The object passed in must carry an ItemPoint.
        point = itemPoint == null ? null : itemPoint.GetComponent<ItemPoint>();
        counted = true;
    }

    // Sets the target and its AI 
    public void SetTarget(GameObject t)
    {
        if (t != null)
        {
            target = t;
            targetAi = t.GetComponent<AI>();
        }
        else
        {
            target = null;
            targetAi = null;
        }

        // Keeps the damage system aimed at the same object, including clearing it with null.
        dSystem.SetEnemy(t);
    }

    // Sets the current state of the troop
    public void SetState(State s)
    {
        curState = s;
        UpdateStateMat();
    }

    // Returns the current state
    public State GetState()
    {
        return curState;
    }

    // Changes and updates the state of the troop
    public State UpdateState()
    {
        switch (curState)
        {
            case State.Idle:
                SetState(State.Selected);
                break;
            case State.Selected:
                SetState(State.Idle);
                break;
        }

        return curState;
    }

    // Returns the target of the troop
    public GameObject GetTarget()
    {
        return target;
    }

    // Returns the target position
    public Vector3 GetTargetPos()
    {
        // Requires a live target.
        return target.transform.position;
    }

    // Updates the rigidbody constraints
    public void UpdateConstraints()
    {
        if (frozen == true)
        {
            rBody.constraints = RigidbodyConstraints.None;
            agent.isStopped = false;
        }
        else
        {
            rBody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
            agent.velocity = Vector3.zero;
            agent.isStopped = true;
        }
        frozen = !frozen;
    }

    // Sets the enemy AI movement to be false
    public void ResetMovement()
    {
        if (allegiance != Allegiance.Player)
        {
            eMove.SetAttacking(false);
        }
    }

    // Get the movement speed and sets the blendtree in the animator
    public void GetMovement()
    {
        Vector3 curMove = transform.position - previousPosition;
        animator.SetFloat("MovSpeed", curMove.magnitude / Time.deltaTime);
        previousPosition = transform.position;
    }
}
