using UnityEngine;

/// <summary>
/// Per-troop attack timing and damage rolls. The AI script supplies the enemy through SetEnemy.
/// </summary>
public class DamageSystem : MonoBehaviour
{
    [Header("Attack Data")]
    public float attackSpeed;
    public float attackRange = 1.0f;
    [Header("Damage Values")]
    public int lowestHit;
    public int splitHit;
    public int highestHit;
    [Range(0.0f, 1.0f)]
    public float critChance;
    [Header("Damage Calculation")]
    private float attackTime;
    [Header("Target Values")]
    private GameObject target;
    private AI targetAi;

    // Organises the attacking
    public void Attack(Animator anim)
    {
        // If an attack is possible, do an attack animation
        if (attackTime >= attackSpeed)
        {
            attackTime = 0.0f;
            // Picks attack variant 0, 1 or 2.
            anim.SetFloat("AttackAnim", Random.Range(0, 3));
            anim.SetTrigger("Attack");

            // If the target hasn't been hit yet, set necessary variables for proper AI responses
            if (targetAi.GetTarget() == null && targetAi.GetState() != State.Engaged)
            {
                targetAi.SetState(State.Engaged);
                targetAi.SetTarget(gameObject);
            }
           
        }
        else
        {
            attackTime += Time.deltaTime;
        }
    }

    // fills a possible range of damage amounts
    int DamageRoll()
    {
        // A crit rolls from splitHit up to highestHit-1, otherwise from lowestHit to splitHit-1.
        // With 5/10/15, a normal hit is 5–9 and a crit 10–14.
        if (Random.value <= critChance)
        {
            return Random.Range(splitHit, highestHit);
        }
        else
            return Random.Range(lowestHit, splitHit);
    }

    // Sets the enemy equal to the one sent to the function, null if no enemy or no reference is sent
    public void SetEnemy(GameObject enemy)
    {
        if (enemy != null)
        {
            target = enemy;
            targetAi = enemy.GetComponent<AI>();
        }
        else
        {
            target = null;
            targetAi = null;
        }
    }

    // Deals a random amount of damage to the enemy
    public void DoAttack()
    {
        // Does nothing if the target has been cleared or destroyed before the animation event
        // fires.
        if (targetAi != null)
        {
            targetAi.hp -= DamageRoll();
        }
    }
}
