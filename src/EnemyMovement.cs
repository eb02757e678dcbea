using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Wandering, attacking and point-defending behaviour for non-player troops.
/// </summary>
public class EnemyMovement : MonoBehaviour
{
    [Header("Troop Settings")]
    public float moveRange;
    public float detectionRad;
    [Range(0, 1)]
    public float attackChance;
    [Range(0, 1)]
    public float moveChance;
    [Range(0, 1)]
    public float defenceChance;
    [Header("Position Data")]
    private Vector3 curPos;
    private Vector3 basePos;
    private Vector3 nextPos;
    [Header("Enemy Info")]
    private AI ai;
    private NavMeshAgent agent;
    private DamageSystem dSystem;
    [Header("Calculation Data")]
    private bool waiting = false;
    private bool moving = false;
    private bool attacking = false;
    private bool defending = false;
    private float timer;
    private float waitTime;

    private void Start()
    {
        ai = GetComponent<AI>();
        agent = GetComponent<NavMeshAgent>();
        dSystem = GetComponent<DamageSystem>();
        // The trigger sphere is resized to the detection radius, so OnTriggerEnter works as sight
        // range.
        GetComponent<SphereCollider>().radius = detectionRad;
    }

    void Update()
    {
        // Checks if the enemy has arrived
        if (agent.remainingDistance == 0.0f && !attacking)
        {
            moving = false;
        }
        // Checks if the enemy needs to stop for an attack
        else if (agent.remainingDistance <= dSystem.attackRange && ai.GetState() == State.Engaged)
        {
            // Wandering stops while attacking is true; AI.ResetMovement clears it after the fight.
            attacking = true; // allows the rigid constraints for attacking to happen late
        }



        // If attack conditions aren't true, then move
        if (!attacking && ai.GetState() != State.Engaged)
        {
            MoveRoll();
        }
    }

    // % chance to move, wait
    void MoveRoll()
    {
        // Ticks the timer while waiting and allows the AI to move after waiting
        if (waiting == true && defending == false)
        {
            timer += Time.deltaTime;
            // The wait is tested against the timer modulo 60, so waitTime must stay below 60 to
            // ever end the wait.
            if (timer % 60 >= waitTime)
            {
                waiting = false;
            }
            return;
        }

        // Allows engaged behaviour late rather than instantly if a wait is called
        if (ai.GetState() == State.Engaged && defending == false)
        {
            // Keeps chasing the target's current position each frame.
            agent.SetDestination(ai.GetTargetPos());
        }
        // Chance roll for if the enemy should move or not
        else if (moving == false && defending == false)
        {
            if (Random.value <= moveChance)
            {
                Move();
            }
            else
            {
                waiting = true;
            }
        }
        else
        {
            // Allows engaged behaviour late rather than instantly if a wait is called
            if (ai.GetState() == State.Engaged && defending == false)
            {
                agent.SetDestination(ai.GetTargetPos());
            }
        }

    }

    // Randomises the position the enemy will move to, and if it is possible to move there
    void Move()
    {
        // Tries one random offset. When CalculatePath reports no route, moving stays false and
        // MoveRoll rolls again on a later frame.
        curPos = transform.position;
        // A square area of ±moveRange around the current position, keeping the current height.
        float xMod = Random.Range(-moveRange, moveRange);
        float zMod = Random.Range(-moveRange, moveRange);
        Vector3 destination = new Vector3(curPos.x + xMod, curPos.y, curPos.z + zMod);

        // If there's an available path, then move
        if (agent.CalculatePath(destination, new NavMeshPath()) == true)
        {
            moving = true;
            agent.SetDestination(destination);
        }
    }

    // Checks if theres an enemy or point within range
    private void OnTriggerEnter(Collider col)
    {
        // Null for non-troop colliders; the tag check ensures only troops are used.
        AI script = col.GetComponent<AI>();
        // Gathers two random chances for attacking and moving to defend points
        float attackRoll = Random.value, defenceRoll = Random.value;

        // If a target doesn't belong to the same side and attacks are set to happen
        if (col.tag == "Troop" && script.CheckAllegiance(ai.allegiance) == false)
        {
            // Always joins a fight the other troop is already in, regardless of the roll.
            if (attackRoll <= attackChance || script.GetState() == State.Engaged)
            {
                ai.SetTarget(col.gameObject);
                ai.SetState(State.Engaged);

                // Sets the Damage system target
                if (ai.GetTarget() == null)
                {
                    dSystem.SetEnemy(col.gameObject);
                    attacking = true;
                }
            }
        }
        else if (col.tag == "ItemPoint" && defenceRoll <= defenceChance)
        {
            agent.SetDestination(col.transform.position);
            defending = true;
        }

    }

    public void SetAttacking(bool attack)
    {
        attacking = attack;
    }
}
