/*
 * Plays the example's fruit scene frame by frame through the host: spawn timing, touch aiming and
 * shooting, hits and misses, bombs, the arcade timer, game over, self-removing effects, sound and
 * the background. Play seeds the random generator, builds the scene in either mode with a chosen
 * score, starts play and steps one frame. Each fruit is thrown by instantiating a prefab and hit
 * by reporting a contact from a new arrow-tagged object, followed by a frame step.
 */
using System.Collections.Generic;
using System.Linq;
using FruitRanger;
using UnityEngine;
using Xunit;

// Throwing, aiming, hits, misses, game over, clean-up, sounds and the background on the example's
// scene, played through the host's side.
public class PlayTests : SceneTest
{
    private FruitScene scene;

    private GameObject GameManager { get { return scene.gameManagerMaster.gameObject; } }
    private int Score { get { return scene.gameManagerMaster.CallGetGameScoreEvent(); } }
    private AudioSource Channel(AudioList channel) { return GameObject.Find("AudioManager").GetComponent<GameManager_Audio>().channels[(int)channel]; }

    private void Play(bool arcade, int score = 0)
    {
        // A fixed seed makes spawn times, effects and splat choices repeat from run to run, which
        // the exact assertions below rely on.
        UnityEngine.Random.InitState(1);
        scene = new FruitScene(arcade);
        GameManager.GetComponent<GameManager_Score>().score = score;
        scene.gameManagerMaster.isPlay = true;
        Host.Step(Host.FrameTime);
    }

    /// <summary>
    /// The tests throw at a y of -6.9 to make a throw count as missed.
    /// </summary>
    private static Fruit Throw(GameObject prefab, float y = 0f)
    {
        return ((GameObject)Object.Instantiate(prefab, new Vector3(0, y, 0), Quaternion.identity)).GetComponent<Fruit>();
    }

    private static void Hit(Fruit fruit)
    {
        GameObject arrow = new GameObject("Arrow");
        arrow.tag = Tags.Arrow;
        Host.Contact(arrow.AddComponent<BoxCollider2D>(), fruit.GetComponent<Collider2D>());
        Host.Step(Host.FrameTime);
    }

    private static Fruit[] InTheAir()
    {
        return Host.Objects.Select(o => o.GetComponent<Fruit>()).Where(f => f != null).ToArray();
    }

    [Theory]
    [InlineData(false, 0, 2f)]
    [InlineData(false, 45, 1f)]
    [InlineData(true, 45, 0.7f)]
    public void AFruitIsThrownUpAtTheRateForTheScoreAndMode(bool arcade, int score, float seconds)
    {
        Play(arcade, score);
        // The window runs from 0.06 s before the expected time to 0.02 s after it: nothing may be
        // in the air at its start and exactly one real fruit must be at its end.
        Host.Step(seconds - 0.06f);
        Assert.Empty(InTheAir());
        Host.Step(0.08f);
        Fruit fruit = Assert.Single(InTheAir());
        Assert.True(fruit.isFruit);
        Host.Step(0.2f);
        Assert.True(fruit.transform.position.y > -5.5f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BombsWaitForTheirCooldownAndPowerUpsComeOnlyInTheirMode(bool arcade)
    {
        Play(arcade);
        // A thousand lives keep misses from ending the game over the 2000 frames, so bombs and
        // power-ups keep coming.
        GameManager.GetComponent<GameManager_Lives>().lives = 1000;
        HashSet<Fruit.Effects> effects = new HashSet<Fruit.Effects>();
        float firstBomb = 0;
        for (int frame = 0; frame < 2000; frame++)
        {
            Host.Step(Host.FrameTime);
            foreach (Fruit fruit in InTheAir())
            {
                effects.Add(fruit.Effect);
                if (!fruit.isFruit && firstBomb == 0)
                    firstBomb = Time.time;
            }
        }
        // The first bomb must not come before 8.5 s; Freeze must appear only in arcade and
        // DoubleScore only in classic.
        Assert.InRange(firstBomb, 8.5f, 40f);
        Assert.Equal(arcade, effects.Contains(Fruit.Effects.Freeze));
        Assert.Equal(!arcade, effects.Contains(Fruit.Effects.DoubleScore));
    }

    [Fact]
    public void ATouchBelowPullsAndAimsAndLiftingShootsThenAnArrowReloads()
    {
        Play(false);
        Host.Step(0.6f);
        // A touch low on the screen pulls the trigger back to x -0.05 and turns the crossbow,
        // whose rotation sits two parents above the trigger.
        Host.Touch(200, 100);
        Host.Step(Host.FrameTime);
        Assert.Equal(-0.05f, scene.trigger.localPosition.x, 3);
        Assert.NotEqual(Quaternion.identity, scene.trigger.parent.parent.localRotation);

        Host.Lift();
        Host.Step(Host.FrameTime);
        GameObject shot = Assert.Single(Host.Objects, o => o.tag == Tags.Arrow);
        Assert.False(shot.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(shot.GetComponent<BoxCollider2D>().enabled);
        // About half a second after a shot a second arrow exists, and both string lines end at the
        // trigger again.
        Host.Step(0.52f);
        Assert.Equal(2, Host.Objects.Count(o => o.tag == Tags.Arrow));
        TriggerController controller = scene.trigger.GetComponent<TriggerController>();
        Assert.Equal(scene.trigger.position, controller.crossbowLineLeft.GetPosition(1));
        Assert.Equal(scene.trigger.position, controller.crossbowLineRight.GetPosition(1));
    }

    [Fact]
    public void APullTooShortDoesNotShoot()
    {
        Play(false);
        Host.Step(0.6f);
        // This touch pulls the trigger only to x 0.4–0.49, so lifting leaves the one arrow
        // kinematic and unshot.
        Host.Touch(360, 185);
        Host.Step(Host.FrameTime);
        Assert.InRange(scene.trigger.localPosition.x, 0.4f, 0.49f);
        Host.Lift();
        Host.Step(Host.FrameTime);
        Assert.True(Assert.Single(Host.Objects, o => o.tag == Tags.Arrow).GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void AHitFruitSplatsAndScoresAndPowerUpsApplyTheirEffect()
    {
        Play(false);
        HashSet<string> splats = new HashSet<string>();
        // Eight hits of the first fruit score 1 each, leave nothing in the air, and with seed 1
        // use both splat prefabs.
        for (int i = 0; i < 8; i++)
        {
            Hit(Throw(scene.fruits[0]));
            splats.UnionWith(Host.Objects.Where(o => o.name.StartsWith("Splat")).Select(o => o.name));
        }
        Assert.Equal(8, Score);
        Assert.Empty(InTheAir());
        Assert.Equal(new[] { "Splat1(Clone)", "Splat2(Clone)" }, splats.OrderBy(s => s));
        Assert.Contains(Host.Objects, o => o.name == "Pieces(Clone)");
        Assert.Equal(AudioName.Fruit_Squish_2, Channel(AudioList.Fruit_Squish).clip.name);

        // The second fruit with DoubleScore adds 2, taking 8 to 10, and plays the coin clip on the
        // background channel.
        Fruit gold = Throw(scene.fruits[1]);
        gold.Effect = Fruit.Effects.DoubleScore;
        Hit(gold);
        Assert.Equal(10, Score);
        Assert.Equal(AudioName.Coin, Channel(AudioList.Background_Sound).clip.name);
    }

    [Fact]
    public void ABombShakesTheCameraExplodesAndCostsALifeInClassic()
    {
        Play(false);
        Fruit bomb = Throw(scene.bomb);
        Host.Step(Host.FrameTime);
        // The fuse loops on its own channel while the bomb flies and stops when it is hit.
        Assert.True(Channel(AudioList.Fruit_Bomb).isPlaying);
        Assert.True(Channel(AudioList.Fruit_Bomb).loop);
        Hit(bomb);
        Assert.Equal(2, GameManager.GetComponent<GameManager_Lives>().lives);
        Assert.False(Channel(AudioList.Fruit_Bomb).isPlaying);
        Assert.Contains(Host.Objects, o => o.name == "Explosion(Clone)");
        // The hit moves the camera off (0, 0, -10), and the shake has ended within 0.5 s.
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Host.Step(0.5f);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void InArcadeABombTakesFiveSecondsAndAFreezeFruitStopsTheCountdown()
    {
        Play(true);
        GameManager_Timer timer = GameManager.GetComponent<GameManager_Timer>();
        Hit(Throw(scene.bomb));
        Assert.Equal(3, GameManager.GetComponent<GameManager_Lives>().lives);
        // Lives stay at 3; instead 5 s comes off the timer, so 55 minus the two frames stepped by
        // Play and Hit.
        Assert.Equal(55f - 2 * Host.FrameTime, timer.timeLeft, 3);

        Fruit freeze = Throw(scene.fruits[0]);
        freeze.Effect = Fruit.Effects.Freeze;
        Hit(freeze);
        float frozen = timer.timeLeft;
        Host.Step(4.9f);
        // The freeze holds timeLeft still for at least 4.9 s and scores nothing; a second later
        // the countdown has resumed.
        Assert.Equal(frozen, timer.timeLeft);
        Assert.Equal(0, Score);
        Host.Step(1f);
        Assert.True(timer.timeLeft < frozen - 0.8f);
    }

    [Fact]
    public void MissedFruitsEndAClassicGameWhichRemovesThrownObjectsAndSavesTheScore()
    {
        Play(false);
        scene.dataManager.setHighscore("HSEndless", 10);
        Hit(Throw(scene.fruits[0]));
        Fruit bomb = Throw(scene.bomb);
        // A bomb falling out at -6.9 costs no life, while the three missed fruits below use up all
        // three lives.
        Throw(scene.bomb, -6.9f);
        Host.Step(0.2f);
        Assert.Equal(3, GameManager.GetComponent<GameManager_Lives>().lives);
        for (int i = 0; i < 3; i++)
            Throw(scene.fruits[1], -6.9f);
        Host.Step(0.3f);

        // Game over must stop play, remove the bomb still in the air along with its fuse sound,
        // save the last score of 1, keep the older high score of 10 and count the one slice.
        Assert.False(scene.gameManagerMaster.isPlay);
        Assert.Empty(InTheAir());
        Assert.True(bomb == null);
        Assert.False(Channel(AudioList.Fruit_Bomb).isPlaying);
        Assert.Equal(1, scene.dataManager.getLastScore("HSEndlessLS"));
        Assert.Equal(10, scene.dataManager.getHighScore("HSEndless"));
        Assert.Equal(1, scene.dataManager.GetFruitSliced());
    }

    [Fact]
    public void TheArcadeCountdownAtZeroEndsTheGameAndSavesAGreaterHighScore()
    {
        Play(true, 4);
        // The half second left runs out within the 0.6 s step; score 4 becomes both the
        // time-challenge high score and last score, while the classic high score stays 0.
        GameManager.GetComponent<GameManager_Timer>().timeLeft = 0.5f;
        Host.Step(0.6f);
        Assert.False(scene.gameManagerMaster.isPlay);
        Assert.Equal(4, scene.dataManager.getHighScore("HSTimeChallenge"));
        Assert.Equal(4, scene.dataManager.getLastScore("HSTimeChallengeLS"));
        Assert.Equal(0, scene.dataManager.getHighScore("HSEndless"));
    }

    [Fact]
    public void PiecesSplatsAndSplashesRemoveThemselves()
    {
        Play(false);
        Fruit fruit = scene.fruits[0].GetComponent<Fruit>();
        Object.Instantiate(fruit.particle, Vector3.zero, Quaternion.identity);
        Object.Instantiate(fruit.Splat[0], Vector3.zero, Quaternion.identity);
        Object.Instantiate(scene.bomb.GetComponent<Fruit>().particle, Vector3.zero, Quaternion.identity);
        string[] effects = { "Pieces(Clone)", "Splat1(Clone)", "Explosion(Clone)" };
        // Pieces last 3 s, splats 4.1 s and explosions 5 s from the start; each must still exist
        // 0.02 s past its lifetime and be gone two frames later.
        float[] lifetimes = { 3f, 4.1f, 5f };
        for (int i = 0; i < 3; i++)
        {
            Host.Step(lifetimes[i] + 0.02f - Time.time);
            Assert.Contains(Host.Objects, o => o.name == effects[i]);
            Host.Step(Host.FrameTime * 2);
            Assert.DoesNotContain(Host.Objects, o => o.name == effects[i]);
        }
    }

    [Fact]
    public void NoSoundPlaysWhenSfxIsOff()
    {
        Play(false);
        scene.dataManager.SetSfxVolume(0);
        // With SFX at 0 a bomb hit logs no sound at all, and no clip is loaded on the game
        // channel.
        Assert.Equal("", Capture(() => Hit(Throw(scene.bomb))));
        Assert.Null(Channel(AudioList.Fruit_Game).clip);
    }

    [Fact]
    public void TheEquippedBackgroundIsShownAtStartAndWhenChanged()
    {
        Play(false);
        SpriteRenderer background = GameObject.Find("Background").GetComponent<SpriteRenderer>();
        Assert.Equal("Background1", background.sprite.name);
        scene.dataManager.buyItem("Background8");
        scene.dataManager.EquipItem(0, "Background8");
        // The shown sprite follows the equipped background once the change-background event is
        // raised.
        scene.gameManagerMaster.CallChangeBackgroundEvent();
        Assert.Equal("Background8", background.sprite.name);
    }
}
