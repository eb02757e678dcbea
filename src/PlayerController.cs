using UnityEngine;
using TMPro;

//Class used to handle player inputs and actions during gameplay.
public class PlayerController : MonoBehaviour
{
    [Header ("Troop Selection")]
    //layermasks used to handle identification of game objects
    public LayerMask troopLayer, movLayer;

    [Header ("Movement Settings")]
    //Adjustable inspector values for camera movement
    public float scrollSpeed = 1000f;
    /// <summary>
    /// Smooth time passed to SmoothDamp when zooming.
    /// </summary>
    public float scrollSmooth = .01f;
    public float sprintSpeed = 2f;
    /// <summary>
    /// Zoom only applies while the new height stays strictly between maxCamZoom (lower bound) and
    /// minCamZoom (upper bound), so maxCamZoom must stay below minCamZoom.
    /// </summary>
    public float maxCamZoom = 4f;
    public float minCamZoom = 18f;

    [Header ("Movement Values")]
    //Used to store various axial user inputs
    private float horMovement, verMovement, sprint, scroll;
    /// <summary>
    /// Position at the end of the previous frame; both panning and zoom are computed from it.
    /// </summary>
    private Vector3 oldPos;
    private GameObject troop;

    [Header ("Resources")]
    //Used for storing override values
    private int notepad, pencils;

    [Header ("HUD Elements")]
    //TMP text object
    public TextMeshProUGUI counterNotepad, counterPencil;
    public AudioSource mainAudio, menuAudio;

    //Function which contains any logic required at start of game
    private void Start()
    {
        oldPos = this.transform.position;
        menuAudio.Stop();
    }

    //Function which runs once per frame, contains logic to check all frame required data.
    private void Update()
    {
        // Inputs are read before moving so this frame's axes are used, and selection runs before
        // the move order so a right click acts on a troop picked this frame.
        GetCameraMovement();
        MoveCamera();
        SelectTroops();
        MoveTroop();
        UpdateHUD();
    }

    //Function to obtain 1 dimensional axis values from user key/button inputs
    private void GetCameraMovement()
    {
        horMovement = Input.GetAxis("Horizontal");
        verMovement = Input.GetAxis("Vertical");
        sprint = Input.GetAxis("Sprint");
        scroll = Input.GetAxis("Scroll");
    }

    //Function to move the camera object in game relative to the sum of the movement axis. 
    //Camera can move within an X and Z bounds and diagonally.
    private void MoveCamera()
    {
        if(verMovement != 0 || horMovement != 0)
        {
            //Scalar value applied to movement which occurs with press of sprint key.
            if(sprint != 0)
            {
                // Sprint scales the axes before the bounds check, so the bounds apply to the
                // faster step.
                horMovement *= sprintSpeed;
                verMovement *= sprintSpeed;
            }
            //Chained if/else block checking for new positional values within specified bounds.
            if(oldPos.z + verMovement / 10 <= 150 && oldPos.z + verMovement / 10 >= -190)
            {
                if(oldPos.x + horMovement / 10 <= 240 && oldPos.x + horMovement / 10 >= -240)
                {
                    // Each axis is bounded on its own, so a step that leaves X outside -240..240
                    // still moves along Z, and the reverse. Example: axis 1 with sprint 2 moves
                    // 0.2 units per frame.
                    this.transform.position = new Vector3(oldPos.x + horMovement / 10, oldPos.y, oldPos.z + verMovement / 10);
                } else {
                    this.transform.position = new Vector3(oldPos.x, oldPos.y, oldPos.z + verMovement / 10);
                }
            } else if(oldPos.x + horMovement / 10 <= 240 && oldPos.x + horMovement / 10 >= -240) {
                this.transform.position = new Vector3(oldPos.x + horMovement / 10, oldPos.y, oldPos.z);
            }
        }
        //functionality for camera scroll in and out (fly cam)
        if(scroll != 0)
        {
            Vector3 newPos = this.transform.position + this.transform.forward * (scroll * scrollSpeed * Time.deltaTime);
            Vector3 velocity = Vector3.zero;
            // velocity starts at zero every frame, so the smoothing keeps no memory between
            // frames.
            Vector3 targetPos = Vector3.SmoothDamp(oldPos, newPos, ref velocity,scrollSmooth);

            if(newPos.y > maxCamZoom && newPos.y < minCamZoom)
            {
                // An out-of-range zoom step is dropped whole rather than clamped to the limit.
                this.transform.position = targetPos;
            }
        }
        //Reset old position to current position for logic of next check
        oldPos = this.transform.position;
    }

    //Function to select game objects (raycast)
    private void SelectTroops()
    {
        //Input activation check (left click)
        if(Input.GetButtonDown("Fire1"))
        {
            //raycast variable to store outcome of ray
            RaycastHit hitR;
            //Raycast & object identification check
            if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitR, Mathf.Infinity, troopLayer))
            {
                // Every collider on troopLayer is expected to carry an AI component.
                AI temp = hitR.collider.GetComponent<AI>();
                //Check for allegiance, Reset troop and set new var without reset when clicking another object (requires nested if/else for void return handle)
                if(temp.CheckAllegiance(Allegiance.Player))
                {
                    // Clicking a different friendly troop deselects the old one first; clicking
                    // the selected troop again only deselects it.
                    if(troop != null && troop != hitR.collider.gameObject)
                    {
                        ResetTroop();
                    } else if(troop == hitR.collider.gameObject) {
                        ResetTroop();
                        return;
                    }

                    // UpdateState decides the new state, and only a troop that ends up Selected is
                    // kept.
                    if(temp.UpdateState() == State.Selected)
                    {
                        troop = hitR.collider.gameObject;
                    } else {
                        troop = null;
                    }
                    temp.UpdateStateMat();
                    return;
                }
            //Check if raycast hit the movement layer to deselect the current troop
            } else if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitR, Mathf.Infinity, movLayer) && troop != null) {
                // Clicking ground that hits no troop clears the current selection.
                ResetTroop();
            }
        }
    }

    //Function to move game object
    private void MoveTroop()
    {
        //Input activation check (right   click)
        if(Input.GetButtonDown("Fire2"))
        {
            //raycast variable to store outcome of ray
            RaycastHit hitR;
            //Raycast & object identification check (store to vars)
            if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitR, Mathf.Infinity, movLayer + troopLayer))
            {
                //Check for troop selection var in memory
                if(troop != null)
                {
                    AI temp = troop.GetComponent<AI>();
                    // hitAI is null when the ray hits ground; the "Troop" tag check below comes
                    // before its use.
                    AI hitAI = hitR.collider.GetComponent<AI>();
                    //Additional check for enemy unit selection AND engage status & Move Troop otherwise
                    if(hitR.collider.tag == "Troop" && temp.GetState() != State.Engaged && hitAI.allegiance != Allegiance.Player)
                    {
                        // Once Engaged, the troop ignores further move or attack orders until its
                        // state changes.
                        troop.GetComponent<AI>().SetState(State.Engaged);
                        temp.SetTarget(hitAI.gameObject);
                        troop.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(hitAI.transform.position);
                        temp.UpdateStateMat();
                    } else if(temp.GetState() != State.Engaged) {
                        troop.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(hitR.point);
                    }
                }
                
            }
        }
    }

    //Function to update resources, called from external scripts
    public void GetResource(PointMaterial mat)
    {
        switch(mat)
        {
            case PointMaterial.Notepad:
                notepad++;
                break;
            case PointMaterial.Pencil:
                pencils++;
                break;
        }
    }

    //Function to update HUD with current resources, called in update method
    private void UpdateHUD()
    {
        // Counters are rewritten every frame, so values set by SetResources show on the next
        // frame.
        counterNotepad.SetText(string.Format("{0}", notepad));
        counterPencil.SetText(string.Format("{0}", pencils));
    }

    //Function to return int array with global resource counters
    public int[] ResourceValues()
    {
        // Order is notepad then pencils, matching the argument order of SetResources.
        return new int[2] {notepad, pencils};
    }

    //Function used in loading to set resource variables
    public void SetResources(int pad, int pen)
    {
        notepad = pad;
        pencils = pen;
    }

    //Function to reset troop object when selecting another troop or category.
    public void ResetTroop()
    {
        // troop must not be null when this is called.
        troop.GetComponent<AI>().SetState(State.Idle);
        troop.GetComponent<AI>().UpdateStateMat();
        troop = null;
    }
}
