/// <summary>
/// Build indices of the game's scenes. Level 0 is the loading banner; level 2 is the fight scene
/// "FNgame".
/// </summary>
public enum SceneNames
{
	Frontend = 1,
	Fight = 2
}
