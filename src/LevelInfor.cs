/// <summary>
/// A troll level's saved state: IsOpen is 1 when it can be played, 0 when locked.
/// </summary>
public class LevelInfor
{
    public int IsOpen;
}
