// Plain stand-in for the Unity engine's navigation: the nav mesh is open ground, so an agent walks
// straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshPath { }

    public class NavMeshAgent : Behaviour
    {
        Vector3? destination;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        // 0 when there or with no destination.
        public float remainingDistance => destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            destination = null;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => true;

        // One frame of walking.
        internal void Move()
        {
            if (isStopped || !destination.HasValue)
                return;
            Vector3 left = destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = left.magnitude <= step ? destination.Value : transform.position + left.normalized * step;
        }
    }
}
