/// <summary>
/// A flying enemy; a stomp kills it.
/// </summary>
public class Bird : Monster
{
    public void KillMonster()
    {
        MonsterDie();
    }
}
