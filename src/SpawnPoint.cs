/*
 * Handles a collider entering this trigger with an empty handler.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public void OnTriggerEnter(Collider col)
    {
    }
}
