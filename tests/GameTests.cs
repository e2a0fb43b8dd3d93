/*
 * The constructor resets the static values that a previous test may have changed, rebuilds the
 * scene through Program.Open and runs one frame so that every behaviour has had Start. Each test
 * then drives frames with Program.Run and contacts with Host.Contact, and reads the results back
 * by name through GameObject.Find, which sees only live objects. Contact ends its step like a
 * frame, so an object that a contact destroys is already gone on the next line. The worked numbers
 * rely on the fixed 0.02 s step and count the constructor's frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene and runs the scripts of src/ frame by frame.
public class GameTests
{
    public GameTests()
    {
        Time.timeScale = 1;
        Host.quit = false;
        Program.Open();
        Program.Run(1);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static float X(string name) => Find(name).transform.position.x;
    static PlayerController Player => Find("player").GetComponent<PlayerController>();
    static GameManager Gm => Find("AppManager").GetComponent<GameManager>();
    static Animator Anim(string name) => Find(name).GetComponent<Animator>();
    static void Touch(string a, string b, bool enter = true) => Host.Contact(Find(a), Find(b), enter);

    [Fact]
    public void ArrowsWalkThePlayerAndTurnItsSprite()
    {
        Program.Run(50, KeyCode.RightArrow);
        // The precision argument rounds both values to three decimals; 50 × 0.02 × speed 3 gives x
        // 3, and the ten frames left then take off 0.6, leaving 2.4.
        Assert.Equal(3, X("player"), 3);
        Assert.False(Player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1, Anim("player").GetFloat("motion"));
        Program.Run(10, KeyCode.LeftArrow);
        Assert.Equal(2.4, X("player"), 3);
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        Program.Run(1);
        Assert.Equal(0, Anim("player").GetFloat("motion"));
    }

    [Fact]
    public void JumpAddsJumpVelOnceOnTheGround()
    {
        Program.Run(1, KeyCode.W);
        Assert.Equal(0, Player.GetComponent<Rigidbody2D>().velocity.y);
        // Crossing a seam: the next ground is entered before the first one is left.
        var next = new GameObject("ground") { tag = "ground" };
        next.AddComponent<Collider2D>();
        // Find("ground") returns the scene's first ground, not next, so next has to be passed
        // directly.
        Touch("player", "ground");
        Host.Contact(Find("player"), next, true);
        Touch("player", "ground", false);
        // UpArrow goes down only in the first of the three frames and nothing integrates velocity,
        // so 2 is one jump's worth.
        Program.Run(3, KeyCode.UpArrow);
        Assert.Equal(2, Player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(Anim("player").GetBool("jump"));
    }

    [Fact]
    public void NoJumpWhileBlockedOrAfterLeavingTheGround()
    {
        Touch("player", "ground");
        Assert.False(Anim("player").GetBool("jump"));
        // While the minotaur blocks the player, the W frame on the ground is expected not to jump;
        // the second W comes after leaving the ground.
        Touch("player", "minotaur");
        Program.Run(1, KeyCode.W);
        Touch("player", "minotaur", false);
        Touch("player", "ground", false);
        Assert.True(Anim("player").GetBool("jump"));
        Program.Run(1, KeyCode.W);
        Assert.Equal(0, Player.GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void JDropsAFlameForALifeButNotWhileFrozen()
    {
        Program.Run(20, KeyCode.RightArrow);
        Program.Run(1, KeyCode.J);
        // Twenty frames right put the player at 1.2, and the flame copy is expected at exactly
        // that x.
        Assert.Equal(X("player"), X("flame(Clone)"));
        Assert.Equal("Lives: 4", Gm.flameText.text);
        // H pauses the game, so the later J is expected to make no second copy and take no life.
        Program.Run(1, KeyCode.H);
        Program.Run(1, KeyCode.J);
        Assert.Single(Host.objects, o => o.name == "flame(Clone)");
        Assert.Equal("Lives: 4", Gm.flameText.text);
    }

    [Fact]
    public void FlameFliesRightAndBurnsOutOnGroundOrEnemy()
    {
        Program.Run(1, KeyCode.J);
        // The copy made during the J frame's Update is outside that frame's array of behaviours,
        // so only the ten later frames move it; 0.6 means 0.06 a frame.
        Program.Run(10);
        Assert.Equal(0.6, X("flame(Clone)"), 3);
        // Destroy waits for the end of the step, which Contact runs, so the flame is already gone
        // here.
        Touch("flame(Clone)", "ground");
        Assert.Null(Find("flame(Clone)"));
        Program.Run(1, KeyCode.J);
        // The flame is a trigger, so OnTriggerEnter2D reaches both sides, and both are expected to
        // be destroyed.
        Touch("flame(Clone)", "nymph");
        Assert.Null(Find("flame(Clone)"));
        Assert.Null(Find("nymph"));
    }

    [Fact]
    public void GoodiesAreRemovedAndOnlyLiquidFireGivesALifeUpToFive()
    {
        Touch("player", "liquid_fire");
        Assert.Equal(5, Gm.flameLives);
        Assert.Null(Find("liquid_fire"));
        // New non-prefab objects join the scene at once; the first liquid_fire is gone, so Find
        // now returns this one.
        new GameObject("liquid_fire") { tag = "goodie" }.AddComponent<Collider2D>();
        new GameObject("berry") { tag = "goodie" }.AddComponent<Collider2D>();
        Program.Run(1, KeyCode.J);
        Touch("player", "berry");
        Assert.Equal("Lives: 4", Gm.flameText.text);
        Assert.Null(Find("berry"));
        Touch("player", "liquid_fire");
        Assert.Equal("Lives: 5", Gm.flameText.text);
    }

    [Fact]
    public void CameraStaysWithinLimitsOfThePlayer()
    {
        Program.Run(20, KeyCode.RightArrow);
        Assert.Equal(0, X("Main Camera"));
        Program.Run(100, KeyCode.RightArrow);
        Program.Run(1);
        // After 120 frames right the player stands at 7.2, with the camera 1.5 behind; 200 frames
        // left take off 12, to −4.8, with the camera 1.5 ahead at −3.3.
        Assert.Equal(X("player") - 1.5, X("Main Camera"), 3);
        Program.Run(200, KeyCode.LeftArrow);
        Program.Run(1);
        Assert.Equal(X("player") + 1.5, X("Main Camera"), 3);
        Assert.Equal(0, Find("Main Camera").transform.position.y);
        Assert.Equal(-10, Find("Main Camera").transform.position.z);
    }

    [Fact]
    public void DionysusWalksThrowsAtThePlayerAndCatchesIt()
    {
        // Lifted to y 7, the player is 6 across and 6 up from launchPoint at (−6, 1), which gives
        // the 45 degrees checked below.
        Find("player").transform.position = new Vector3(0, 7, 0);
        Program.Run(98);
        // 99 frames, the constructor's included, at one unit per second: −6 + 99 × 0.02 = −4.02.
        Assert.Equal(-4.02, X("Dionysus"), 3);
        Assert.Null(Find("goblet(Clone)"));
        Program.Run(2);
        var goblet = Find("goblet(Clone)");
        Assert.True(Vector3.Distance(goblet.transform.position, Find("launchPoint").transform.position) < 0.05);
        // Aim at the player is 45 degrees, give or take deviate.
        Assert.InRange(goblet.transform.eulerAngles.z, 35, 55);
        Assert.True(Anim("Dionysus").GetBool("hit"));
        Program.Run(90);
        Assert.Single(Host.objects, o => o.name == "goblet(Clone)");
        Touch("Dionysus", "player");
        Assert.Contains("Dionysus catched you.", Gm.endGame.text);
    }

    [Fact]
    public void DionysusHoldsFireWhilePlayerIsBehindOrOutOfRange()
    {
        Find("player").transform.position = new Vector3(-7, 0, 0);
        Program.Run(120);
        Find("player").transform.position = new Vector3(10, 0, 0);
        Program.Run(10);
        Assert.Null(Find("goblet(Clone)"));
    }

    [Fact]
    public void GobletFliesAlongItsHeadingUnlessFrozenAndCostsALife()
    {
        Program.Run(101);
        var goblet = Find("goblet(Clone)").transform;
        var start = goblet.position;
        float a = goblet.eulerAngles.z * Mathf.PI / 180;
        Program.Run(10);
        // The angle is read once; ten frames are expected to move the goblet 0.4 along it, which
        // is 0.04 a frame.
        Assert.Equal(start.x + 0.4 * System.Math.Cos(a), goblet.position.x, 3);
        Assert.Equal(start.y + 0.4 * System.Math.Sin(a), goblet.position.y, 3);
        // freeze is set directly while Time.timeScale stays 1, so frames still run and the goblet
        // is expected to hold still.
        Gm.freeze = true;
        Program.Run(10);
        Assert.Equal(start.x + 0.4 * System.Math.Cos(a), goblet.position.x, 3);
        Touch("goblet(Clone)", "player");
        Assert.Equal("Lives: 4", Gm.flameText.text);
    }

    [Fact]
    public void NymphSlowsThePlayerUntilItLeavesOrTheNymphDies()
    {
        Touch("player", "nymph");
        Assert.True(Anim("nymph").GetBool("isAttack"));
        Program.Run(50, KeyCode.RightArrow);
        // While touching the nymph, 50 frames are expected to cover 1 unit instead of 3.
        Assert.Equal(1, X("player"), 3);
        Touch("player", "nymph", false);
        Assert.False(Anim("nymph").GetBool("isAttack"));
        Assert.Equal(3, Player.speed);
        Touch("player", "nymph");
        Program.Run(1, KeyCode.J);
        // The nymph is destroyed while it still touches the player, with no exit contact, and the
        // speed is still expected back at 3.
        Touch("flame(Clone)", "nymph");
        Assert.Equal(3, Player.speed);
    }

    [Fact]
    public void MinotaurPatrolsFiveEitherSideOfTarget()
    {
        Program.Run(130);
        Assert.True(Find("minotaur").GetComponent<SpriteRenderer>().flipX);
        // After 131 frames the minotaur is expected near 15, five left of Target at 20, and facing
        // left; 250 frames later it should be near 25 and facing right.
        Assert.InRange(X("minotaur"), 14.9, 15.3);
        Program.Run(250);
        Assert.False(Find("minotaur").GetComponent<SpriteRenderer>().flipX);
        Assert.InRange(X("minotaur"), 24.5, 25.1);
    }

    [Fact]
    public void MinotaurChargesANearPlayerAndComesBack()
    {
        Find("player").transform.position = new Vector3(19, 0, 0);
        Program.Run(2);
        Assert.True(Anim("minotaur").GetBool("isAttack"));
        Assert.Equal(19.78, X("minotaur"), 3);
        Find("player").transform.position = new Vector3(0, 0, 0);
        Program.Run(71);
        Assert.False(Anim("minotaur").GetBool("isAttack"));
        Assert.Equal(16.84, X("minotaur"), 3);
    }

    [Fact]
    public void MinotaurBlocksThePlayerWhileTouchingOrAlive()
    {
        Touch("player", "minotaur");
        Assert.Equal(0, Player.speed);
        Assert.True(Player.blocked);
        Touch("player", "minotaur", false);
        Assert.Equal(3, Player.speed);
        Assert.False(Player.blocked);
        Touch("player", "minotaur");
        Program.Run(1, KeyCode.J);
        // As with the nymph, the minotaur dies by the flame without an exit contact, and the block
        // is expected to be lifted.
        Touch("flame(Clone)", "minotaur");
        Assert.Equal(3, Player.speed);
        Assert.False(Player.blocked);
    }

    [Fact]
    public void EdgeWinsForThePlayerAndLosesForDionysus()
    {
        Touch("player", "edge");
        Assert.StartsWith("YOU WIN", Gm.endGame.text);
        Assert.Equal(0, Time.timeScale);
        // Contact sends its messages directly, so it still works with Time.timeScale at 0 after
        // the win.
        Touch("Dionysus", "edge");
        Assert.Contains("Dionysus was faster than you.", Gm.endGame.text);
    }

    [Fact]
    public void FiveLivesAndTheLastFlameEndsTheGame()
    {
        Assert.Equal("Lives: 5", Gm.flameText.text);
        // Each Run makes J go down anew, so four presses leave one life and no end text, and the
        // fifth takes the last life.
        for (int i = 0; i < 4; i++)
        {
            Program.Run(1, KeyCode.J);
        }
        Assert.Equal("", Gm.endGame.text);
        Program.Run(1, KeyCode.J);
        Assert.Equal("Lives: 0", Gm.flameText.text);
        Assert.StartsWith("GAME OVER\nThe fire died out", Gm.endGame.text);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HPausesAndResumesButNotOnceOver()
    {
        Program.Run(1, KeyCode.H);
        Assert.Equal("PAUSED", Gm.endGame.text);
        // While paused, Time.deltaTime is 0 and FixedUpdate is skipped, so the held arrows move
        // nothing.
        Program.Run(10, KeyCode.RightArrow);
        Assert.Equal(0, X("player"));
        Program.Run(1, KeyCode.H);
        Program.Run(10, KeyCode.RightArrow);
        Assert.Equal(0.6, X("player"), 3);
        Touch("Dionysus", "player");
        Program.Run(1, KeyCode.H);
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("GAME OVER", Gm.endGame.text);
    }

    [Fact]
    public void RRestartsOnlyWhilePausedAndEscapeQuits()
    {
        var player = Find("player");
        Program.Run(1, KeyCode.J);
        Program.Run(1, KeyCode.R);
        Assert.Same(player, Find("player"));
        Program.Run(1, KeyCode.H);
        Program.Run(1, KeyCode.R);
        // The paused R asks for a reload, which happens at the end of its own frame; the new
        // behaviours get Start only in this next frame, after which the lives text and time are
        // expected back at 5 and 1.
        Program.Run(1);
        Assert.NotSame(player, Find("player"));
        Assert.Equal("Lives: 5", Gm.flameText.text);
        Assert.Equal(1, Time.timeScale);
        Program.Run(1, KeyCode.Escape);
        // Application.Quit only sets Host.quit here.
        Assert.True(Host.quit);
    }
}
