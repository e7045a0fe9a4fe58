/*
 * Drives the game through the example's text commands and checks the returned screen and the sound
 * lines caught from the console. Frames and the game's static counters outlive a test, so the
 * constructor first reloads the title, which destroys the last test's objects, then plays and
 * zeroes the streaks. Many tests force GameManager or BattleManager statics, then let a frame pass
 * so the scripts react.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test starts the game as the example does and presses play, so it begins in a freshly loaded gameplay scene.
public class GameTests
{
    public GameTests()
    {
        Editor.Start();
        Run("press RunMatch");
        BattleManager.hitSequence = BattleManager.perfectSequence = BattleManager.failSequence = 0;
    }

    // The sounds played during the line, then the screen.
    static string Run(string line)
    {
        var sounds = new StringWriter();
        Console.SetOut(sounds);
        var screen = Editor.Run(line);
        return sounds + screen;
    }

    static Symbol Lit() => Frames.Objects.Select(o => o.GetComponent<Symbol>()).First(s => s && s.isActiveSymbol);

    /// <summary>
    /// Counts lit symbols even on inactive objects; objects with no Symbol fail the pattern.
    /// </summary>
    static int LitCount() => Frames.Objects.Count(o => o.GetComponent<Symbol>() is { isActiveSymbol: true });

    // Clicks the lit symbol when its circle has the given scale.
    static string Click(float scale)
    {
        var symbol = Lit();
        // Sets the scale of the child that Editor prints, so the grade follows the given scale,
        // not the shrinking.
        Frames.Objects.Last(o => o.transform.parent == symbol.transform).transform.localScale = new Vector3(scale, scale, 1f);
        return Run("click " + symbol.name);
    }

    static bool Attacking(string name, string parameter) => GameObject.Find(name).GetComponent<Animator>().GetBool(parameter);

    [Fact]
    public void PlayLoadsGameplay() => Assert.StartsWith("scene gameplay |", Run("wait 0"));

    [Fact]
    public void SpawnsASymbolOfEachStartedRingEveryThreeSeconds()
    {
        // After wait 0.2, one Smaller symbol is lit, gray, near scale 2. The rings line prints
        // "Smaller 20" with a space, so the later count matches only lit names.
        Assert.Matches(@"sound Spawn\n.*\n.*\nactive Smaller\d (2\.00|1\.9\d) gray$", Run("wait 0.2"));
        Assert.Equal(3, Regex.Matches(Run("wait 6"), "Smaller\\d").Count);
    }

    [Fact]
    public void CircleShrinksWhiteNearOneAndMissesAtTheEnd()
    {
        Run("wait 0.2");
        var symbol = Lit().name;
        Assert.Matches(symbol + @" (0\.9\d|1\.\d\d) white", Run("wait 5"));
        // At about 9.8 s the circle has run out: a miss costs 10 of 100, and the text after
        // "active" no longer lists the symbol.
        var screen = Run("wait 4.6");
        Assert.Contains("sound Miss", screen);
        Assert.Contains("status miss | life 90/200", screen);
        Assert.DoesNotContain(symbol + " ", screen.Split("active")[1]);
    }

    [Theory]
    [InlineData(1.1f, "perfect", 110)]
    [InlineData(0.9f, "perfect", 110)]
    [InlineData(1.3f, "good", 105)]
    [InlineData(0.7f, "good", 105)]
    [InlineData(1.31f, "early", 100)]
    [InlineData(0.69f, "late", 95)]
    public void ClickIsGradedByTheCircleScale(float scale, string status, int life)
    {
        Run("wait 0.2");
        var screen = Click(scale);
        Assert.Contains($"status {status} | life {life}/200", screen);
        Assert.Equal(status is "early" or "late", screen.Contains("sound Miss"));
        Assert.Equal(0, LitCount());
    }

    [Fact]
    public void ThirdPerfectInARowGivesFifteenMoreAndRestartsTheCount()
    {
        Run("wait 0.2");
        Assert.Contains("life 110/200 | perfect 1", Click(1f));
        // Three seconds let the next symbol light; life goes 110, 120, then 120 + 10 + 15 = 145,
        // and the count restarts at 0.
        Run("wait 3");
        Click(1f);
        Run("wait 3");
        Assert.Contains("life 145/200 | perfect 0", Click(1f));
    }

    [Fact]
    public void WrongClickCostsLifeAndFailsAndHitsMakeTheFightersAttack()
    {
        Run("wait 0.2");
        var idle = Frames.Objects.First(o => o.tag == "SymbolsSmaller" && !o.GetComponent<Symbol>().isActiveSymbol).name;
        var screen = Run("click " + idle);
        Assert.Contains("sound Miss", screen);
        Assert.Contains("status wrong | life 95/200", screen);
        Assert.Contains("player waits | monster attacks", screen);
        Assert.True(Attacking("MonsterAttack", "Attack"));
        // With four hits, the good click at 0.8 makes five, and the player attacks.
        BattleManager.hitSequence = 4;
        Assert.Contains("player attacks | monster waits", Click(0.8f));
        Assert.True(Attacking("PlayerAttack", "Attack"));
    }

    [Theory]
    [InlineData(3, 3, 0, true, false)]
    [InlineData(0, 0, 5, false, true)]
    public void FightersAttackOnStreaks(int hits, int perfects, int fails, bool player, bool monster)
    {
        (BattleManager.hitSequence, BattleManager.perfectSequence, BattleManager.failSequence) = (hits, perfects, fails);
        Run("wait 0");
        Assert.Equal((player, player), (Attacking("Player", "isAttacking"), Attacking("PlayerAttack", "Attack")));
        Assert.Equal((monster, monster), (Attacking("Monster", "isAttacking"), Attacking("MonsterAttack", "Attack")));
    }

    [Theory]
    [InlineData(GameManager.status.stand, 100, 1, 1, 1, 0)]
    [InlineData(GameManager.status.early, 100, 0, 0, 1, 0)]
    [InlineData(GameManager.status.good, 105, 2, 0, 0, 0)]
    [InlineData(GameManager.status.perfect, 110, 2, 2, 0, 2)]
    [InlineData(GameManager.status.late, 95, 0, 0, 2, 0)]
    [InlineData(GameManager.status.miss, 90, 0, 0, 2, 0)]
    [InlineData(GameManager.status.wrong, 95, 0, 0, 2, 0)]
    public void PointsFollowTheStatus(GameManager.status status, int life, int hits, int perfects, int fails, int perfectSeq)
    {
        // All counters start at 1 and life at the match's 100: a perfect gives 110, raises hits,
        // perfects and perfectSeq to 2 and zeroes fails.
        BattleManager.hitSequence = BattleManager.perfectSequence = BattleManager.failSequence = GameManager.perfectSeq = 1;
        GameManager.enCurrent = status;
        GameManager.UpdatePoints();
        Assert.Equal((life, hits, perfects, fails, perfectSeq),
            (GameManager.lifeValue, BattleManager.hitSequence, BattleManager.perfectSequence, BattleManager.failSequence, GameManager.perfectSeq));
    }

    [Fact]
    public void HudShowsStatusLifePerfectsAndTheClock() =>
        Assert.Contains("status stand | life 100/200 | perfect 0 | clock 148.98 | panel hidden", Run("wait 1"));

    [Fact]
    public void FullBarOpensTheMiddleThenTheBiggerRingThenWins()
    {
        // Each fill doubles the bar's maximum and brings in the next ring. Reaching 800 wins,
        // after which 150 frames change neither the clock nor the lit count.
        GameManager.lifeValue = 200;
        Assert.Matches(@"life 200/400 .*\nrings Smaller \d+, Middle \d+ .*\nactive .*Middle\d", Run("wait 0.2"));
        GameManager.lifeValue = 400;
        Assert.Matches(@"life 400/800 .*\nrings Smaller \d+, Middle \d+, Bigger \d+ .*\nactive .*Bigger\d", Run("wait 0.2"));
        GameManager.lifeValue = 800;
        Assert.Contains("status WIN | life 800/800", Run("wait 0"));
        var lit = LitCount();
        Assert.Contains("clock 149.58 | panel shown", Run("wait 3"));
        Assert.Equal(lit, LitCount());
    }

    [Theory]
    [InlineData(0, 150f, "status GAME OVER | life 0/200 | perfect 0 | clock 150.00 | panel shown")]
    [InlineData(100, 0f, "status  | life 100/200 | perfect 0 | clock 0.00 | panel shown")]
    public void EmptyBarOrClockEndsTheMatch(int life, float clock, string screen)
    {
        (GameManager.lifeValue, GameManager.matchTime) = (life, clock);
        // An empty bar reads GAME OVER, and an empty clock leaves the status blank; both show the
        // panel and clear every lit symbol.
        Assert.Contains(screen, Run("wait 3"));
        Assert.Equal(0, LitCount());
    }

    [Fact]
    public void ActiveRingsTurnAtTheirVelocity() => Assert.Contains("rings Smaller 20 |", Run("wait 1"));

    [Fact]
    public void ButtonsLoadScenesRestartAndExit()
    {
        GameManager.lifeValue = 50;
        Run("wait 1");
        // Again rebuilds gameplay: life is back to 100 though it was 50, and one frame is off the
        // clock.
        Assert.Contains("scene gameplay | status  | life 100/200 | perfect 0 | clock 149.98", Run("press Again"));
        Assert.Equal("scene End", Run("press NextScene End"));
        Assert.Equal("scene Title", Run("press TitleScene"));
        Assert.Equal("scene Credits", Run("press CreditScene"));
        Assert.Equal("scene End", Run("press EndScene"));
        Assert.Equal("game ended", Run("press ExitGame"));
        Assert.True(Frames.Quit);
        // Quit is static: if left set, each later Run would answer "game ended" and step no frame.
        Frames.Quit = false;
    }
}
