/// <summary>
/// Kind of scene the game is in (Global.sceneType). Starts at 1, so before the education
/// scene sets it the game is in no scene type.
/// </summary>
public enum GlobalSceneType
{
    SceneTypeEdu = 1,
}
