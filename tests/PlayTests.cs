/*
 * Checks what the hero meets during a classic run at 1 - 1, with each test starting from the
 * constructor's PlayClassic. Pieces are spawned from Data's pools next to the hero, or reached by
 * level code. Waits then step the play so the test can assert the pieces' effect on the hero, the
 * score, the lives and the lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the hero meets while playing: jumps, boxes, items, monsters, hazards and shots.
/// </summary>
public class PlayTests : GameTest
{
    public PlayTests()
    {
        PlayClassic();
    }

    /// <summary>
    /// Returns the highest y the hero reaches over 80 single waits after the given jump input from
    /// (3, 0). The jump variants are compared by these heights.
    /// </summary>
    float Apex(string jump)
    {
        Put(3, 0);
        Do("wait 5\n" + jump);
        float top = 0;
        for (int i = 0; i < 80; i++)
        {
            Do("wait 1");
            top = System.Math.Max(top, Hero.transform.position.y);
        }
        return top;
    }

    [Fact]
    public void HeldAndDoubleJumpsGoHigherThanAPress()
    {
        float press = Apex("press Space");
        Assert.True(press > 3);
        // A 14-step hold and a second press 10 steps later must each beat a plain press by more
        // than 0.5.
        Assert.True(Apex("hold Space 14") > press + 0.5f);
        Assert.True(Apex("press Space\nwait 10\npress Space") > press + 0.5f);
        Put(3, 0);
        // RightArrow+Space holds both keys at once, so the hero moves right while rising.
        Do("wait 5\nhold RightArrow+Space 10");
        Assert.True(Hero.transform.position.x > 3.5f && Hero.transform.position.y > 1);
    }

    [Fact]
    public void AMushroomBoxGrowsTheHeroAndThenShootingNeedsAFlower()
    {
        Put(14, 0);
        Do("wait 5\npress Space\nwait 60\nhold RightArrow 100");
        Assert.False(Hero.IsChild);
        // B gives no shot before CanAttack is set. With it set, four presses in a row leave only
        // three shots in Gc.Dans, and the list is empty again once the target is hit.
        Do("press B");
        Assert.Empty(Gc.Dans);
        Hero.CanAttack = true;
        Monster target = Data.Mons.Spawn(new Vector3(Hero.transform.position.x + 3, 0));
        Do("press B\npress B\npress B\npress B");
        Assert.Equal(3, Gc.Dans.Count);
        Do("wait 100");
        Assert.False(target.gameObject.activeSelf);
        Assert.Empty(Gc.Dans);
    }

    [Fact]
    public void StompingAMonsterScoresAndTouchingItFromTheSideHurts()
    {
        // Dropping from height 2 onto the monster kills it for 100 points with no life lost. A
        // monster spawned 2 to the side walks into him and takes a life.
        Monster monster = Data.Mons.Spawn(new Vector3(8, 0));
        Do("wait 5");
        Put(monster.transform.position.x, 2);
        Do("wait 30");
        Assert.False(monster.gameObject.activeSelf);
        Assert.Equal(100, Gc.Score);
        Assert.Equal(3, Gc.Life);
        Data.Mons.Spawn(new Vector3(Hero.transform.position.x + 2, 0));
        Do("wait 100");
        Assert.Equal(2, Gc.Life);
    }

    [Fact]
    public void HazardsShrinkABigHeroAndTheStarMakesHimProof()
    {
        // Touching Keo while big makes the hero small and protected, and the protection is gone
        // after 150 waits. The star spawned to his left sets BatTu, after which a monster touching
        // him goes inactive and no life is lost.
        Hero.SetBig();
        Data.Keo.Spawn(Hero.transform.position + Vector3.right);
        Do("hold RightArrow 20");
        Assert.True(Hero.IsChild && Hero.isProtected);
        Do("wait 150");
        Assert.False(Hero.isProtected);
        Data.Star.Spawn(Hero.transform.position + new Vector3(-2, 0));
        Do("wait 100");
        Assert.True(Hero.BatTu);
        Data.Fire.Spawn(Hero.transform.position);
        Monster monster = Data.Mons.Spawn(Hero.transform.position + Vector3.right);
        Do("wait 30");
        Assert.False(monster.gameObject.activeSelf);
        Assert.Equal(3, Gc.Life);
    }

    [Fact]
    public void AOneUpMushroomGivesALifeAndAHiddenBoxPays()
    {
        // A mushroom with Type 2 takes lives from 3 to 4. Jumping into the hidden box 3 above pays
        // one coin.
        Data.Mushroom.Spawn(Hero.transform.position + new Vector3(-2, 0)).Type = 2;
        Do("wait 100");
        Assert.Equal(4, Gc.Life);
        Data.HiddenBox.Spawn(Hero.transform.position + new Vector3(0, 3));
        Do("press Space\nwait 40");
        Assert.Equal(1, Gc.Coin);
    }

    [Fact]
    public void TheHeroRidesAMovingBar()
    {
        // On the bar the hero becomes its child and is carried above 0.5; jumping detaches him,
        // leaving his parent null.
        GameObject bar = Data.BarUpDown.Spawn(new Vector3(3, -0.5f));
        Put(3, 1);
        Do("wait 60");
        Assert.Equal(bar.transform, Hero.transform.parent);
        Assert.True(Hero.transform.position.y > 0.5f);
        Do("press Space\nwait 5");
        Assert.Null(Hero.transform.parent);
    }

    [Fact]
    public void AWaitingEnemyBulletStartsWhenTheViewReachesIt()
    {
        // Level 8 - 4 holds one EnemyBullet2, which stays inactive until the walk right starts it.
        // Reloading 84 after standing by it must bring it back at y = 0.5, so a reused bullet
        // starts fresh.
        Do("type 84\nclick GameController ButtonGoClick\nwait 5");
        EnemyBullet2 bullet = Active<EnemyBullet2>().Single();
        Assert.False(bullet.isActive);
        Do("hold RightArrow 70");
        Assert.True(bullet.isActive);
        Assert.True(bullet.transform.position.x < 18);
        Put(bullet.transform.position.x - 0.2f, 1.5f);
        Do("wait 20\ntype 84\nclick GameController ButtonGoClick\nwait 50");
        Assert.Equal(0.5f, Active<EnemyBullet2>().Single().transform.position.y, 2);
    }

    [Fact]
    public void AFishLeapsFromItsGapUntilTheLevelChanges()
    {
        // In 4 - 2 a fish is above y = 2 after 150 waits and gone 80 waits later. After moving to
        // 1 - 1, none appears in 300 waits.
        Do("type 42\nclick GameController ButtonGoClick\nwait 150");
        Assert.True(Active<Fish>().Single().transform.position.y > 2);
        Do("wait 80");
        Assert.Empty(Active<Fish>());
        Do("type 11\nclick GameController ButtonGoClick\nwait 300");
        Assert.Empty(Active<Fish>());
    }

    [Fact]
    public void AReusedMonsterOrMushroomStartsAsANewOne()
    {
        // Loading 3 - 1 twice reuses its monsters. Two of them must again be on the ground moving
        // left, with a negative x velocity. Each recycled mushroom must again move right from x =
        // 4.
        Do("type 31\nclick GameController ButtonGoClick");
        Put(20, 0);
        Do("wait 600\ntype 31\nclick GameController ButtonGoClick");
        Put(20, 0);
        Do("wait 50");
        Assert.Equal(2, Active<Monster>().Count(monster => monster.transform.position.y > -0.1f && monster.GetComponent<Rigidbody2D>().velocity.x < 0));
        for (int i = 0; i < 2; i++)
        {
            Mushroom mushroom = Data.Mushroom.Spawn(new Vector3(4, 0));
            Do("wait 60");
            Assert.True(mushroom.transform.position.x > 4);
            mushroom.Recycle();
        }
    }

    [Fact]
    public void StompsKillABirdTheCloudRiderAndTheBossAfterItsLives()
    {
        // Each stomp drops the hero 1.5 above the foe. Data.May and Data.Boss are switched on by
        // hand. The loop stomps the boss at most Life times and stops once it goes inactive. The
        // three foes together give 6100 points.
        Bird bird = Data.Bird.Spawn(new Vector3(6, 2));
        Put(6, 3.5f);
        Do("wait 30");
        Assert.False(bird.gameObject.activeSelf);
        Data.May.transform.position = new Vector3(6, 5);
        Data.May.gameObject.SetActive(true);
        Put(6, 6.5f);
        Do("wait 30");
        Assert.False(Data.May._live);
        Data.Boss.transform.position = new Vector3(6, 0);
        Data.Boss.gameObject.SetActive(true);
        for (int i = 0; i < Data.Boss.Life && Data.Boss.gameObject.activeSelf; i++)
        {
            Put(6, 3);
            Do("wait 40");
        }
        Assert.False(Data.Boss.gameObject.activeSelf);
        Assert.Equal(100 + 1000 + 5000, Gc.Score);
        Assert.Equal(3, Gc.Life);
    }
}
