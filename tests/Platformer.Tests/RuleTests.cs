/*
 * Rule tests run through the shared game with GameTest's Play: the room loader's error messages,
 * an enemy's sight rectangle, an enemy's wait and turn at a ledge, and rectangle intersection
 * depth. HelperTests then checks the interpolators, timers and angle helpers on their own, without
 * a game, advancing them by fixed tenths of a second.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Platformer;
using Xunit;

/// <summary>The rules the jobs rest on, through the running game.</summary>
public class RuleTests : GameTest
{
    public RuleTests(GameFixture fixture) : base(fixture) { }

    [Fact]
    public void TheRoomLoaderRefusesBadRoomsNamingTheProblem()
    {
        Play(() =>
        {
            Assert.Contains("'?' in the room at column 2, row 1", Assert.Throws<NotSupportedException>(() => Room("#..#", "#P?X", "####")).Message);
            Assert.Contains("Line 1 of the room", Assert.Throws<Exception>(() => Room("#..#", "#P.X#", "####")).Message);
            Assert.Contains("no player start", Assert.Throws<NotSupportedException>(() => Room("#..#", "#..X", "####")).Message);
            Assert.Contains("no exit", Assert.Throws<NotSupportedException>(() => Room("#..#", "#P..", "####")).Message);
        });
    }

    [Fact]
    public void AnEnemySeesFourBodyWidthsTheWayItFaces()
    {
        Play(() =>
        {
            // g's sight extends left of its body and G's extends right, each four body widths
            // wide: a body 20 wide ending at x 80 would see from x 0 to x 80.
            Level level = Room("#........#", "#P.g..G.X#", "##########");
            Rectangle leftBody = level.enemies[0].BoundingRectangle, left = level.enemies[0].SightRect;
            Rectangle rightBody = level.enemies[1].BoundingRectangle, right = level.enemies[1].SightRect;

            Assert.Equal(new Rectangle(leftBody.Right - 4 * leftBody.Width, leftBody.Top, 4 * leftBody.Width, leftBody.Height), left);
            Assert.Equal(new Rectangle(rightBody.Left, rightBody.Top, 4 * rightBody.Width, rightBody.Height), right);
        });
    }

    [Fact]
    public void APatrollingOrChasingEnemyWaitsAtALedgeThenTurnsBack()
    {
        Play(() =>
        {
            Level level = Room(
                "#..............#",
                "#P.O..........X#",
                "########..######",
                "################");
            Enemy enemy = level.enemies[0];
            // The enemy walks until its waitTime turns positive. The tile at x + 11 in row 2 must
            // be passable, which places the wait at the gap's edge.
            StepUntil(() => enemy.waitTime > 0, 120);
            float ledge = enemy.Position.X;
            Assert.True(level.GetCollision((int)(ledge + 11) / Tile.Width, 2) == TileCollision.Passable);

            // Still in place after 20 frames of waiting, and moved back left after 40.
            Step(20);
            Assert.Equal(ledge, enemy.Position.X);
            Step(20);
            Assert.True(enemy.Position.X < ledge);

            // A chase toward a panty across the gap also ends in a wait and a turn.
            level.StartNewLife();
            // The panty at x 200 is in column 10, past the gap at columns 8 and 9, so the chase
            // must also stop at the ledge, drop its target and turn back.
            Panty panty = new Panty(level, new Vector2(200, 40), 0, Vector2.Zero);
            level.panties.Add(panty);
            StepUntil(() => enemy.TargetedPanty == panty, 120);
            StepUntil(() => enemy.waitTime > 0, 60);
            ledge = enemy.Position.X;
            Step(40);
            Assert.Null(enemy.TargetedPanty);
            Assert.Equal(EnemyState.LookingForPlayer, enemy.State);
            Assert.True(enemy.Position.X < ledge);
        });
    }

    [Fact]
    public void IntersectionDepthPushesTheFirstRectangleOutOfTheSecond()
    {
        // The tile is column 1, row 1 of the 20 by 16 grid, centred at (30, 24). Case one: the
        // centre (34, 12) gives distance (4, -12) against half-sums (18, 16), so depth (18 - 4,
        // -16 + 12) = (14, -4). Case two: the centre (16, 39) gives distance (-14, 15), so depth
        // (-6, 1). Case three: distance (-20, -16) equals the half-sums, and a touch counts as no
        // overlap.
        Rectangle tile = new Rectangle(20, 16, 20, 16);
        Assert.Equal(new Vector2(14, -4), new Rectangle(26, 4, 16, 16).GetIntersectionDepth(tile));
        Assert.Equal(new Vector2(-6, 1), new Rectangle(6, 31, 20, 16).GetIntersectionDepth(tile));
        Assert.Equal(Vector2.Zero, new Rectangle(0, 0, 20, 16).GetIntersectionDepth(tile));
    }
}

/// <summary>The helpers' own jobs.</summary>
public class HelperTests
{
    /// <summary>
    /// Each Update given this time advances a helper by 0.1 s of elapsed time.
    /// </summary>
    static readonly GameTime Tenth = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));

    [Fact]
    public void InterpolatorsFadeToTheirEndAndChainFromCompletion()
    {
        InterpolatorCollection interpolators = new InterpolatorCollection();
        List<float> values = new List<float>();
        float chained = -1f;
        // The first interpolator runs 0 to 1 over 0.5 s in steps of 0.2 per tenth. Its completion
        // starts a 10 to 20 run over 0.2 s, which ends at 20 one update later, after which the
        // first interpolator adds no more values.
        interpolators.NewInterpolator(0f, 1f, 0.5f, s => values.Add(s.Value),
            a => interpolators.NewInterpolator(10f, 20f, 0.2f, s => chained = s.Value));

        for (int i = 0; i < 5; i++)
            interpolators.Update(Tenth);
        Assert.Equal(new[] { 0.2f, 0.4f, 0.6f, 0.8f, 1f }, values.ConvertAll(v => (float)Math.Round(v, 3)));

        // Started from completion, the chained one took its first step in the same update.
        Assert.Equal(15f, chained, 3);
        interpolators.Update(Tenth);
        Assert.Equal(20f, chained);
        Assert.Equal(5, values.Count);
    }

    [Fact]
    public void TimersTickOnceRepeatOrRunOnAndRefuseBadArguments()
    {
        TimerCollection timers = new TimerCollection();
        int once = 0, thrice = 0, endless = 0;
        // Timer.Update ticks once per elapsed length. The 0.2 s one-shot ticks once; the
        // three-count repeater ticks three times and goes inactive; the repeater with no count
        // ticks every tenth, 10 times, and is the one left active.
        timers.Create(0.2f, false, t => once++);
        timers.Create(0.1f, true, 3, t => thrice++);
        timers.Create(0.1f, true, t => endless++);

        for (int i = 0; i < 10; i++)
            timers.Update(Tenth);
        Assert.Equal(new[] { 1, 3, 10 }, new[] { once, thrice, endless });
        Assert.Equal(1, timers.ActiveCount);

        // A zero length and a null callback are both refused, and neither adds to the active
        // count.
        Assert.Throws<ArgumentException>(() => timers.Create(0f, false, t => { }));
        Assert.Throws<ArgumentNullException>(() => timers.Create(1f, false, null));
        Assert.Equal(1, timers.ActiveCount);
    }

    [Fact]
    public void AnglesConvertBetweenRadiansDegreesAndVectors()
    {
        // An angle of π/2 with length 2 gives (0, 2), so the y axis points the same way as the
        // angle turns, and a zero vector's angle is 0.
        Vector2 up = Helper.AngleToV2(MathHelper.PiOver2, 2f);
        Assert.Equal(0f, up.X, 5);
        Assert.Equal(2f, up.Y, 5);
        Assert.Equal(MathHelper.PiOver2, Helper.V2ToAngle(new Vector2(0, 3)), 5);
        Assert.Equal(180f, Helper.V2ToAngleDegree(new Vector2(-1, 0)), 3);
        Assert.Equal(0f, Helper.V2ToAngle(Vector2.Zero));
    }
}
