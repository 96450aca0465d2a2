/*
 * At start, scales the size and speed of every child particle system by multiplier, and its
 * lifetime by the midpoint of multiplier and 1, so 2 gives 1.5. It then clears and restarts each
 * system.
 */
using UnityEngine;

public class ParticleSystemMultiplier : MonoBehaviour
{
	public float multiplier = 1f;

	private void Start()
	{
		ParticleSystem[] componentsInChildren = base.GetComponentsInChildren<ParticleSystem>();
		foreach (var ps in componentsInChildren)
		{
			ps.startSize *= multiplier;
			ps.startSpeed *= multiplier;
			ps.startLifetime *= Mathf.Lerp(multiplier, 1f, 0.5f);
			ps.Clear();
			ps.Play();
		}
	}
}
