/// <summary>
/// An enemy tagged "Mons". CanKill: a stomp kills it (else the stomp hurts the hero); CanAttack:
/// touching it from the side or below hurts the hero.
/// </summary>
public class Monster : MonsterBase
{
    public bool CanKill = true;
    public bool CanAttack = true;

    public void MonsterDie()
    {
        if (CanKill)
            KillMonsterMode1();
    }

    public void BulletKillMonster()
    {
        KillMonsterMode1();
    }
}
