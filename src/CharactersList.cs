/*
 * One selectable character: its icon widget and its fighter data, which Scenes.Frontend fills once
 * per configured character.
 */
using System;

[Serializable]
public class CharactersList
{
	public UITexture IconChar;
	public CharacterInfo_UFE CharUFE;
}
