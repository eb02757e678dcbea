using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Capture point. One side must be alone inside the radius for conquerTime seconds to own it; the
/// owner then receives items periodically.
/// </summary>
public class ItemPoint : MonoBehaviour
{
    [Header("Point Info")]
    public Allegiance curSide;
    [Header("Point Settings")]
    public float conquerTime;
    public float holdProximity;
    public float itemTimer;
    public PointMaterial pMaterial;
    public AudioSource audioSource;
    [Header("Point Visuals")]
    public Material freeMat;
    public Material playerMat;
    public Material enemyOneMat;
    public Material enemyTwoMat;
    MeshRenderer myRend;
    Animator animator;
    public GameObject playerParticles;
    public GameObject enemyParticles;
    [Header("Troop Presence")]
    private int playerTroop;
    private int enemyOneTroop;
    private int enemyTwoTroop;
    /// <summary>
    /// Tracks troops inside the trigger; counts are kept separately in the per-side fields.
    /// </summary>
    private List<GameObject> defenders = new List<GameObject>();
    [Header("Calculation Variables")]
    private float timer; // conquering timer
    private float iTimer; // item timer
    /// <summary>
    /// True after a capture. It stops CheckStance until a troop of another side enters or an owner
    /// leaves.
    /// </summary>
    private bool timed; // checks if a capture is happening
    private bool particle;
    [Header("Item Receiver")]
    public PlayerController player;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        GetComponent<SphereCollider>().radius = holdProximity;
        myRend = GetComponent<MeshRenderer>();
        audioSource.Stop();
        // Scales the capture animation so one loop lasts conquerTime. For example, 4 s gives speed
        // 0.25.
        animator.SetFloat("AnimSpeed", 1.0f / conquerTime);
        playerParticles.SetActive(false);
        enemyParticles.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!timed)
        {
            CheckStance();
        }

        if (curSide != Allegiance.Null)
        {
            GiveItem();
        }
    }

    // Checks for troops and increases the counter dependent on their allegiance
    private void OnTriggerEnter(Collider col)
    {
        AI troop = col.GetComponent<AI>();
        // Only the troop's BoxCollider counts. Enemies also carry a SphereCollider, which would
        // otherwise count them twice.
        if (col.tag == "Troop" && col.GetType() == typeof(BoxCollider))
        {
            if (timed && troop.allegiance != curSide)
            {
                timed = false;
            }

            defenders.Add(col.gameObject);
            // Increments the side's count even while the troop is engaged; AI state changes adjust
            // it separately.
            UpdateCount(troop.allegiance, 1);
            troop.SetPoint(gameObject);
        }
    }

    // Reverses the OnTrigger enter, for when a troop leaves
    private void OnTriggerExit(Collider col)
    {
        AI troop = col.GetComponent<AI>();
        if (col.tag == "Troop" && col.GetType() == typeof(BoxCollider))
        {
            if (timed && troop.allegiance == curSide)
            {
                timed = false;
            }

            defenders.Remove(col.gameObject);
            UpdateCount(troop.allegiance, -1);
            troop.SetPoint(null);
        }
    }

    // Changes out the various allegiance counters
    public void UpdateCount(Allegiance allegiance, int modifier)
    {
        switch (allegiance)
        {
            case Allegiance.Player:
                playerTroop += modifier;
                break;
            case Allegiance.Enemy1:
                enemyOneTroop += modifier;
                break;
            case Allegiance.Enemy2:
                enemyTwoTroop += modifier;
                break;
        }
    }

    // Checks to ensure only one team is present before counting until the capture time
    void CheckStance()
    {
        // Checks if only the player is present
        if (playerTroop != 0 && enemyOneTroop == 0 && enemyTwoTroop == 0)
        {
            ConquerTimer(Allegiance.Player);
        }
        // Checks if only Enemy 1 is present
        else if (playerTroop == 0 && enemyOneTroop != 0 && enemyTwoTroop == 0)
        {
            ConquerTimer(Allegiance.Enemy1);
        }
        // Checks if Enemy 2 is the only one present
        else if (playerTroop == 0 && enemyOneTroop == 0 && enemyTwoTroop != 0)
        {
            ConquerTimer(Allegiance.Enemy2);
        }
        // If there's no match, set the timer back to 0.
        else
        {
            // Any mix of sides, or an empty point, resets the capture progress.
            timer = 0.0f;
        }
    }

    // Counts up towards the capture time until it finishes
    void ConquerTimer(Allegiance all)
    {
        // Progress is compared modulo 60, so conquerTime must be under 60 seconds for a capture to
        // complete.
        if (timer % 60 >= conquerTime)
        {
            timer = 0.0f;
            curSide = all;
            ChangeConquerer();
            timed = true;
            animator.SetBool("Capturing", false);
            audioSource.Play();
        }
        else
        {
            if (!timed)
            {
                animator.SetBool("Capturing", true);
                timer += Time.deltaTime;
            }
        }
    }

    // Counts up to give out an item after a capture
    void GiveItem()
    {
        // Same modulo-60 rule applies to itemTimer.
        if (iTimer % 60 >= itemTimer)
        {
            iTimer = 0f;
            CheckReceiver();
            // Checks to turn the particles off
            if (particle)
            {
                // Particles shown on capture are turned off at the first item interval.
                playerParticles.SetActive(false);
                enemyParticles.SetActive(false);
            }

        }
        else
        {
            iTimer += Time.deltaTime;
        }
    }

    // If the player controls the point, give them an item
    public void CheckReceiver()
    {
        // Enemies can own a point but only the player receives resources.
        if (curSide == Allegiance.Player)
        {
            player.GetResource(pMaterial);
        }
    }

    // Swaps the material out to show conquered side
    void ChangeConquerer()
    { 
        switch (curSide)
        {
            case Allegiance.Player:
                myRend.material = playerMat;
                playerParticles.SetActive(true);
                particle = true;
                break;
            case Allegiance.Enemy1:
                myRend.material = enemyOneMat;
                enemyParticles.SetActive(true);
                particle = true;
                break;
            case Allegiance.Enemy2:
                myRend.material = enemyTwoMat;
                break;
            case Allegiance.Null:
                myRend.material = freeMat;
                break;
        }
    }
}
