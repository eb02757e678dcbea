using UnityEngine;

public class TutorialPoint : MonoBehaviour
{
    public GameObject text, nextPoint;
    public AudioSource audioSource;

    private void Start()
    {
        audioSource.Stop();
    }

    //Keeps the point's text turned towards the camera so it stays readable
    private void Update()
    {
        // Looking at the point mirrored through the text from the camera turns the text's front
        // away from the camera, so it does not read backwards.
        text.transform.LookAt(2 * text.transform.position - Camera.main.transform.position);
    }

    //Function to check if a player troop has reached the point, then shows the next point and removes this one.
    public void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Troop" && col.gameObject.GetComponent<AI>().allegiance == Allegiance.Player)
        {
            audioSource.Play();
            if(nextPoint != null)
            {
                nextPoint.SetActive(true);
            }
            // The 0.25 s delay gives the sound time to start before this object is destroyed.
            Destroy(gameObject, 0.25f);
        }
    }
}
