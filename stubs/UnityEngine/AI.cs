// Plain stand-in for the Unity engine: NavMeshAgent without a navigation mesh. It moves its object
// straight toward its destination at its speed and stops at its stopping distance.
namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updateRotation = true;
		public Vector3 velocity { get; private set; }
		private bool hasDestination;
		private Vector3 target;

		public Vector3 destination
		{
			get { return hasDestination ? target : transform.position; }
			set
			{
				target = value;
				hasDestination = true;
			}
		}

		internal override void Tick()
		{
			Vector3 way = destination - transform.position;
			float step = Mathf.Min(speed * Time.deltaTime, way.magnitude - stoppingDistance);
			velocity = step > 0 && Time.deltaTime > 0 ? way.normalized * speed : Vector3.zero;
			if (velocity != Vector3.zero)
			{
				transform.position += way.normalized * step;
				if (updateRotation)
				{
					transform.rotation = Quaternion.LookRotation(way);
				}
			}
		}
	}
}
