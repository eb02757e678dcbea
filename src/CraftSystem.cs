using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Turns resources into named player troops and occasionally spawns an enemy in response.
/// </summary>
public class CraftSystem : MonoBehaviour
{
    [Header("System Data")]
    public PlayerController player; // player controller
    public Transform spawn; // Friendly spawn
    public Transform enemySpawn; // Enemy spawn
    public GameObject troop; // Reference to Sword troop
    public GameObject spearTroop; // reference to spear troop
    public GameObject gingie; // Reference to gingerbread Sword troop
    public GameObject gingieSpear; // reference to gingerbread spear troop
    public GameObject enemyTroop; // Enemy Sword troop reference
    public GameObject enemySpear; // Enemy Spear troop reference
    [Range(0, 1)]
    public float spearSpawnChance = 0.2f; // Chance for an enemy to use a spear
    [Header("UI Elements")]
    // References to npecessary UI elements
    public Button troopButton;
    public Button spearButton;
    public TMP_Text noteText;
    public TMP_Text pencilText;
    public TMP_Text troopNoteText;
    public TMP_Text spearNoteText;
    public TMP_Text spearPencText;
    public TMP_Text infoText;
    public TMP_InputField troopName;
    [Header("Resource Amounts")]
    public int troopNotepad = 2;
    public int spearNotepad = 3;
    public int spearPencil = 1;
    [Header("Calculation Data")]
    private List<string> names = new List<string>() { "Gingie", "Gingerbread", "Gingerbread Man", "Gingerbread man", }; // Gingerbread special names
    private GameObject troopParent; // Holds the friendly spawned troops
    /// <summary>
    /// Accumulates 0.66 per sword craft and spawns an enemy at 1.0. Crafts give 0.66, 1.32 (spawn,
    /// 0.32 left), 0.98, 1.64 (spawn), so roughly two enemies per three crafts.
    /// </summary>
    private float craftingChance;
    [Header("Enemy Names")]
    public string[] villains; // Enemy names

    // Start is called before the first frame update
    void Start()
    {
        troopNoteText.text = string.Format("{0}", troopNotepad);
        spearNoteText.text = string.Format("{0}", spearNotepad);
        spearPencText.text = string.Format("{0}", spearPencil);
        // Requires a scene object named "Troops" to parent spawned units.
        troopParent = GameObject.Find("Troops");
    }

    /// <summary>
    /// Refreshes the inventory counts and enables each craft button only when the player holds
    /// enough resources.
    /// </summary>
    public void UpdateItems()
    {
        // Index 0 is notepads and index 1 is pencils, matching the SetResources argument order.
        int noteAmount = player.ResourceValues()[0];
        int pencAmount = player.ResourceValues()[1];

        noteText.text = string.Format("{0}", noteAmount);
        pencilText.text = string.Format("{0}", pencAmount);

        if (noteAmount >= troopNotepad)
        {
            troopButton.interactable = true;
        }
        else
            troopButton.interactable = false;
        
        if (noteAmount >= spearNotepad && pencAmount >= spearPencil)
        {
            spearButton.interactable = true;
        }
        else
        {
            spearButton.interactable = false;
        }
    }

    // Creates a troop
    public void CraftTroop()
    {
        // Checks there is a name
        if (CheckName() == true)
        {
            // Capitalises the first letter and lowercases the rest, so "gINGIE" becomes "Gingie".
            // CheckName guarantees at least one character.
            string formatName = troopName.text.Substring(0, 1).ToUpper() + troopName.text.Substring(1).ToLower();
            GameObject spawnedTroop;

            // If the name is gingerbread then spawn a gingerbread troop, else spawn a normal one
            if (names.Contains(formatName))
            {
                spawnedTroop = Instantiate(gingie, spawn);
            }
            else
                spawnedTroop = Instantiate(troop, spawn);
            spawnedTroop.name = formatName;
            // Setting the position after Instantiate scatters troops around the spawn.
            spawnedTroop.transform.position = MoveTroop(spawn);
            spawnedTroop.transform.parent = troopParent.transform;
            // Warp moves the NavMeshAgent onto the new position. Without it the agent keeps its
            // own position from spawn time.
            spawnedTroop.GetComponent<NavMeshAgent>().Warp(spawnedTroop.transform.position);
            troopName.text = default;

            // Only notepads are spent; pencils pass through unchanged.
            player.SetResources(player.ResourceValues()[0] - troopNotepad, player.ResourceValues()[1]);

            UpdateItems();
            infoText.SetText(spawnedTroop.name + " became alive");

            craftingChance += 0.66f;

            // Chance for an enemy troop to spawn 
            if (craftingChance >= 1.0f)
            {
                if (Random.Range(0.0f, 1.0f) >= spearSpawnChance)
                {
                    GameObject spawnedEnemy = Instantiate(enemyTroop, enemySpawn);
                    spawnedEnemy.name = villains[Random.Range(0, villains.Length)];
                    spawnedEnemy.transform.position = MoveTroop(enemySpawn);
                    spawnedEnemy.transform.parent = troopParent.transform;
                    spawnedEnemy.GetComponent<NavMeshAgent>().Warp(spawnedEnemy.transform.position);
                }
                else
                {
                    GameObject spawnedEnemy = Instantiate(enemySpear, enemySpawn);
                    spawnedEnemy.name = villains[Random.Range(0, villains.Length)];
                    spawnedEnemy.transform.position = MoveTroop(enemySpawn);
                    spawnedEnemy.transform.parent = troopParent.transform;
                    spawnedEnemy.GetComponent<NavMeshAgent>().Warp(spawnedEnemy.transform.position);
                }
                // Subtracting keeps the remainder, so the spawn rate does not drift.
                craftingChance -= 1.0f;
            }
        }  
    }

    // Creates a spear troop
    public void SpearTroop()
    {
        if (CheckName() == true)
        {
            string formatName = troopName.text.Substring(0, 1).ToUpper() + troopName.text.Substring(1).ToLower();

            GameObject spawnedTroop;
            if (names.Contains(formatName))
            {
                spawnedTroop = Instantiate(gingieSpear, spawn);
            }
            else
                spawnedTroop = Instantiate(spearTroop, spawn);

            spawnedTroop.name = formatName;
            spawnedTroop.transform.position = MoveTroop(spawn);
            spawnedTroop.transform.parent = troopParent.transform;
            spawnedTroop.GetComponent<NavMeshAgent>().Warp(spawnedTroop.transform.position);
            troopName.text = default;

            player.SetResources(player.ResourceValues()[0] - spearNotepad, player.ResourceValues()[1] - spearPencil);

            UpdateItems();
        }
    }

    // Returns false if no name is set, true if a name is set
    bool CheckName()
    {
        bool check = false;
        // Only an empty field is rejected; a space is accepted as a name.
        if (troopName.text == string.Empty)
        {
            infoText.text = "Your troop needs a name";
            check = false;
        }
        else
        {
            infoText.text = "Choose a name for your troop";
            check = true;
        }

        return check;
    }

    // Set the new troop and change the position to avoid direct collisions and odd issues
    Vector3 MoveTroop(Transform centre)
    {
        // Integer Range excludes 5, so the offsets run from -5 to 4 on each axis.
        int newX = Random.Range(-5, 5);
        int newZ = Random.Range(-5, 5);

        // Y is forced to 0, which assumes the ground is at height 0.
        return new Vector3(centre.position.x + newX, 0.0f, centre.position.z + newZ);
    }
}
