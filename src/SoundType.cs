/// <summary>
/// Names of the sounds that can be requested through PlaySound.
/// </summary>
public enum SoundType
{
    walk1,
    walk2,
    walkGrass1,
    walkGrass2,
    mainMenu,
    level1,
    level2,
    level3,
    level4
}
