using UnityEngine;

/// <summary>
/// Sits on the animated model and relays animation events to the parent troop's scripts.
/// </summary>
public class AnimFunctions : MonoBehaviour
{
    private DamageSystem dSystem; // Damage script on parent

    private void Start()
    {
        dSystem = GetComponentInParent<DamageSystem>();
    }

    // Removes the animator from the troop death prefab
    public void SpawnCorpse()
    {
        // Removing the Animator freezes the model in its final death pose.
        Destroy(gameObject.GetComponent<Animator>());
    }

    // Detaches the weapon to allow for individual death animations
    public void UnchildPen() 
    {
        // Only spear models have a child named "Spear"; sword troops skip this.
        if (gameObject.transform.Find("Spear"))
        {
            gameObject.transform.Find("Spear").DetachChildren();
        }
    }

    // Does an attack when called
    public void Attack()
    {
        // Damage is applied at the animation event, not when the attack is triggered.
        dSystem.DoAttack();
    }
}
