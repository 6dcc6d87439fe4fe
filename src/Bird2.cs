/// <summary>
/// A flying enemy that throws the hero higher when stomped.
/// </summary>
public class Bird2 : Monster
{
    public void KillMonsterByHit()
    {
        MonsterDie();
    }
}
