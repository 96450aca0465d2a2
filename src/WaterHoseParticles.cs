/*
 * On each particle collision, reads the collision events against the hit object and sends it one
 * "Extinguish" message per event. No receiver is required.
 */
using UnityEngine;

public class WaterHoseParticles : MonoBehaviour
{
	public static float lastSoundTime;

	public float force = 1f;

	private ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[16];

	private void OnParticleCollision(GameObject other)
	{
		// The event buffer grows to the size the particle system reports as needed and is kept for
		// later collisions.
		int safeCollisionEventSize = base.GetComponent<ParticleSystem>().GetSafeCollisionEventSize();
		if (this.collisionEvents.Length < safeCollisionEventSize)
		{
			this.collisionEvents = new ParticleCollisionEvent[safeCollisionEventSize];
		}
		int countEvents = base.GetComponent<ParticleSystem>().GetCollisionEvents(other, this.collisionEvents);
		for (int i = 0; i < countEvents; i++)
		{
			if (Time.time > WaterHoseParticles.lastSoundTime + 0.2f)
			{
				WaterHoseParticles.lastSoundTime = Time.time;
			}
			other.BroadcastMessage("Extinguish", SendMessageOptions.DontRequireReceiver);
		}
	}
}
