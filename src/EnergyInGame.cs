/*
 * Plain data holder pairing a float energy count with a DateTime.
 */
using System;

public class EnergyInGame
{
	public float CountEnergy;
	public DateTime LastTime;
}
