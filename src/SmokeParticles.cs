/*
 * When the object starts, plays one clip chosen at random from extinguishSounds on its audio
 * source.
 */
using System;
using UnityEngine;

public class SmokeParticles : MonoBehaviour
{
	public AudioClip[] extinguishSounds;

	private void Start()
	{
		base.GetComponent<AudioSource>().clip = this.extinguishSounds[UnityEngine.Random.Range(0, this.extinguishSounds.Length)];
		base.GetComponent<AudioSource>().Play();
	}
}
