using UnityEngine;
using System;

[Serializable]
public class ListEnemy
{
	public CharacterInfo_UFE _char;
	// Icon Enemie
	public UISprite _IconEnemy;
	/// <summary>
	/// Length is fixed at three stars; change it together with the star count.
	/// </summary>
	public UITexture[] _stars = new UITexture[3];    //#задание ЗВЕЗД - Эту цифру надо будет заменить, если кол-во звезд станет другим
													 // Sign - show emblem VICTORY
	[HideInInspector]
	public bool _signVictory = new bool();
}
