/*
 * Plays the game end to end: each test runs in a fresh AppDomain through GameRun.Isolated and
 * hands Program.Main a script iterator whose yielded numbers are frame waits. Between waits the
 * script reads Game.Phase, screen pixels or private fields by reflection into locals of the
 * lambda. The asserts on those locals run after Play returns, either once the script has ended and
 * Game.Quit has stopped the run, or once the game has quit by itself. Mouse and key events pushed
 * in one step reach the game only in a later frame, so the scripts yield after each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Avoid_Rush.Components;
using Avoid_Rush.Phases;
using SdlDotNet.Core;
using Tao.Sdl;
using VelvaLin.GameFramework.SdlDotNet;
using Xunit;
using static Avoid_Rush.Tests.GameRun;

namespace Avoid_Rush.Tests
{
    /// <summary>The jobs of ../shared/jobs.md, each played through Program.Main.</summary>
    public class JobTests
    {
        [Fact]
        public void TitleScreenRunsAndIsDrawn()
        {
            Isolated(() =>
            {
                Color field = Color.Empty;
                Color[] band = null;
                long memory = 0;
                IEnumerable Steps()
                {
                    yield return 60;
                    field = ScreenPixel(20, 290);
                    band = Enumerable.Range(0, 800).Select(x => ScreenPixel(x, 166)).ToArray();
                    // The working set is negated here and the later value added, so memory ends as
                    // the growth over the next 120 frames, capped below at 50 << 20 bytes (50
                    // MiB).
                    memory = -Process.GetCurrentProcess().WorkingSet64;
                    yield return 120;
                    memory += Process.GetCurrentProcess().WorkingSet64;
                }
                Play(new string[0], Steps());

                // Nothing was clicked, so the title is still the phase when Game.Quit ends the
                // run.
                var title = Assert.IsType<TitlePhase>(Game.Phase);
                Assert.NotEmpty(Get<Field>(title, "field"));
                Assert.True(field.GetBrightness() > 0.98, "the white field: " + field);
                Assert.Contains(Color.FromArgb(39, 39, 39), band);
                Assert.True(memory < 50 << 20, "each frame frees what it draws: " + memory);
            });
        }

        [Fact]
        public void OptionsSetFullscreenLowspecAndColour()
        {
            Isolated(() =>
            {
                int flags = 0;
                IEnumerable Steps()
                {
                    yield return 5;
                    // The first int of an SDL_Surface is its flags, so this shows whether the mode
                    // was set full screen.
                    flags = Marshal.ReadInt32(Sdl.SDL_GetVideoSurface());
                }
                // The three numbers after color are red, green and blue, here 0, 0, 255, which the
                // cursor colour must match; lowspec must show as 30 frames a second and a working
                // speed ratio of 2.
                Play(new[] { "fullscreen", "lowspec", "color", "0", "0", "255" }, Steps());

                Assert.NotEqual(0, flags & Sdl.SDL_FULLSCREEN);
                Assert.Equal(30, Events.TargetFps);
                Assert.Equal(2, Program.WORKING_SPEED_RATIO);
                Assert.Equal(Color.FromArgb(0, 0, 255), Get<Cursor>(Game.Phase, "cursor").Color);
            });
        }

        [Fact]
        public void MalformedColourStopsWithFormatException()
        {
            Isolated(() =>
            {
                // An empty script is enough: the FormatException reaches Assert.Throws unwrapped
                // because Play rethrows the inner exception of the reflection call.
                var e = Assert.Throws<FormatException>(() => Play(new[] { "color", "1", "x", "3" }, new object[0]));
                Assert.Equal("color オプションの書式が間違っています。", e.Message);
            });
        }

        [Fact]
        public void StartSweepsAndCountsDownIntoPlay()
        {
            Isolated(() =>
            {
                var swept = new List<float>();
                var counts = new List<int>();
                IEnumerable Steps()
                {
                    yield return 30;
                    foreach (object step in Click(400, 341))
                        yield return step;
                    // Two frames after the release, the click on the start button has already led
                    // to the WaitPhase.
                    Assert.IsType<WaitPhase>(Game.Phase);
                    // Each square's speed is taken at the first frame of the wait; every one must
                    // be 25 to three decimal places.
                    swept.AddRange(Get<Field>(Game.Phase, "field").Select(square => square.Velocity.Length));
                    // LastOrDefault gives 0 for an empty list, so the GamePlayPhase check is what
                    // keeps the loop going at first; it ends only when the count reads 0 and play
                    // has begun.
                    while (counts.LastOrDefault() != 0 || !(Game.Phase is GamePlayPhase))
                    {
                        if (Game.Phase is GamePhase)
                            counts.Add(Get<ReadyCount>(Game.Phase, "readyCount").Count);
                        yield return 1;
                    }
                }
                Play(new string[0], Steps());

                Assert.NotEmpty(swept);
                Assert.All(swept, length => Assert.Equal(25, length, 3));
                // Distinct keeps first-seen order, so the counts must first appear as 3, 2, 1, 0,
                // with no other value ever seen.
                Assert.Equal(new[] { 3, 2, 1, 0 }, counts.Distinct());
            });
        }

        [Fact]
        public void PlayerFollowsAtLimitedSpeedWhileTimeAndLevelRise()
        {
            Isolated(() =>
            {
                var path = new List<PointF>();
                TimeSpan time = TimeSpan.Zero;
                int level = 0, nextLevel = 0;
                IEnumerable Steps()
                {
                    foreach (object step in StartGame())
                        yield return step;
                    // The cursor jumps 80 pixels right; moving at most 5 pixels a frame, the
                    // player needs at least 16 of the 19 recorded steps to reach 480.
                    MoveMouse(480, 250);
                    for (int i = 0; i < 20; i++)
                    {
                        path.Add(Get<Player>(Game.Phase, "player").Location);
                        yield return 1;
                    }
                    var timeBox = Get<TimeBox>(Game.Phase, "timeBox");
                    time = timeBox.Time;
                    level = Get<LevelBox>(Game.Phase, "levelBox").Level;
                    // Setting the clock to 5 seconds must raise the level from 1 to 2 within one
                    // frame.
                    timeBox.Time = TimeSpan.FromSeconds(5);
                    yield return 1;
                    nextLevel = Get<LevelBox>(Game.Phase, "levelBox").Level;
                }
                Play(new string[0], Steps());

                // The first location is taken before any frame has passed since the move, so the
                // player still stands where StartGame put the cursor.
                Assert.Equal(new PointF(400, 250), path.First());
                Assert.Equal(new PointF(480, 250), path.Last());
                // Zip pairs each location with the next, giving the horizontal steps; the margin
                // over 5 allows for float rounding.
                Assert.All(path.Zip(path.Skip(1), (a, b) => b.X - a.X), step => Assert.InRange(step, 0, 5.001));
                Assert.True(time.TotalSeconds > 0.1, "the time counts: " + time);
                Assert.Equal(1, level);
                Assert.Equal(2, nextLevel);
            });
        }

        [Fact]
        public void ChargeFillsTheRingAndHeldButtonSpendsItOnInvincibility()
        {
            Isolated(() =>
            {
                int start = 0, charged = 0, spent = 0;
                bool heldWithoutCharge = true;
                var invincible = new List<bool>();
                IEnumerable Steps()
                {
                    foreach (object step in StartGame())
                        yield return step;
                    var phase = Game.Phase;
                    var player = Get<Player>(phase, "player");
                    var indicator = Get<Indicator>(phase, "indicator");
                    // _charged is read before a charge square lands on the player and again 10
                    // frames later; the gain must be 9 to 11, about one a frame.
                    start = Get<int>(indicator, "_charged");
                    Get<Field>(phase, "field").Add(new ChargeSquare(30) { Location = player.Location });
                    yield return 10;
                    charged = Get<int>(indicator, "_charged");

                    // Holding the button spends the charge; two frames in, an ordinary square is
                    // put on the player, and the loop records each frame until that square ends
                    // the phase.
                    MouseButton(true);
                    yield return 2;
                    Get<Field>(phase, "field").Add(new Square(30) { Location = player.Location });
                    while (Game.Phase == phase)
                    {
                        invincible.Add(player.IsInvincible);
                        spent = Get<int>(indicator, "_charged");
                        yield return 1;
                    }
                    // Read once the phase has changed, with the button still down and the charge
                    // spent: holding alone must not keep the player invincible.
                    heldWithoutCharge = player.IsInvincible;
                    MouseButton(false);
                }
                Play(new string[0], Steps());

                Assert.InRange(charged - start, 9, 11);
                // The first reading is taken before the square has had a frame, so invincibility
                // must already be on.
                Assert.True(invincible.First());
                // Invincible frames must number charged / 3 less 2 to plus 1; with charged at 10
                // that is 1 to 4 frames, roughly 3 charge a frame.
                Assert.InRange(invincible.Count(i => i), charged / 3 - 2, charged / 3 + 1);
                Assert.InRange(spent, 0, 2);
                Assert.False(heldWithoutCharge);
                // The hit leads from play to a WaitPhase, which is still the phase when the script
                // ends.
                Assert.IsType<WaitPhase>(Game.Phase);
            });
        }

        [Fact]
        public void EscapePausesAndResumesWithoutCountingThePause()
        {
            Isolated(() =>
            {
                GamePhase play = null;
                TimeSpan paused = TimeSpan.Zero, afterPause = TimeSpan.Zero, resumed = TimeSpan.Zero;
                int pausedAt = 0, resumedAt = 0, readAt = 0;
                bool pausedAgain = false;
                IEnumerable Steps()
                {
                    foreach (object step in StartGame())
                        yield return step;
                    play = (GamePhase)Game.Phase;
                    var timeBox = Get<TimeBox>(play, "timeBox");
                    yield return 10;
                    foreach (object step in PressEscape())
                        yield return step;
                    paused = timeBox.Time;
                    pausedAt = Environment.TickCount;
                    Assert.IsType<GamePausePhase>(Game.Phase);
                    yield return 30;
                    afterPause = timeBox.Time;
                    resumedAt = Environment.TickCount;
                    foreach (object step in PressEscape())
                        yield return step;
                    // Resuming must return the very GamePhase that was paused, so timeBox is still
                    // the live clock.
                    Assert.Same(play, Game.Phase);
                    yield return 10;
                    resumed = timeBox.Time;
                    readAt = Environment.TickCount;

                    foreach (object step in PressEscape())
                        yield return step;
                    pausedAgain = Game.Phase is GamePausePhase;
                    // A click at (400, 355) on the pause screen must lead back to the title, which
                    // the loop waits for.
                    foreach (object step in Click(400, 355))
                        yield return step;
                    while (!(Game.Phase is TitlePhase))
                        yield return 1;
                }
                Play(new string[0], Steps());

                // The clock read right after pausing must equal the one read 30 frames later:
                // nothing counts while paused.
                Assert.Equal(paused, afterPause);
                // The upper bound is the real time from resuming to the read plus half the pause,
                // so the check fails if more than about half the pause is counted; the lower bound
                // of 1 ms shows the clock runs again.
                Assert.InRange((resumed - paused).TotalMilliseconds, 1, readAt - resumedAt + (resumedAt - pausedAt) / 2);
                Assert.True(pausedAgain);
                Assert.IsType<TitlePhase>(Game.Phase);
            });
        }

        [Fact]
        public void GameOverShowsLevelAndTimeAndTitleLeadsToANewGame()
        {
            Isolated(() =>
            {
                GameOverPhase over = null;
                TimeSpan time = TimeSpan.Zero, later = TimeSpan.Zero;
                IEnumerable Steps()
                {
                    foreach (object step in StartGame())
                        yield return step;
                    yield return 10;
                    var player = Get<Player>(Game.Phase, "player");
                    // A plain square dropped on the player after 10 frames of play ends the game.
                    Get<Field>(Game.Phase, "field").Add(new Square(30) { Location = player.Location });
                    while (!(Game.Phase is GameOverPhase))
                        yield return 1;
                    over = (GameOverPhase)Game.Phase;
                    time = Get<TimeBox>(over, "timeBox").Time;
                    yield return 30;
                    // Read 30 frames after the first reading; the two must match, so the clock
                    // stops at game over.
                    later = Get<TimeBox>(over, "timeBox").Time;

                    // A click at (400, 415) on game over must lead to the title, and a second
                    // StartGame must reach play again.
                    foreach (object step in Click(400, 415))
                        yield return step;
                    while (!(Game.Phase is TitlePhase))
                        yield return 1;
                    foreach (object step in StartGame())
                        yield return step;
                }
                Play(new string[0], Steps());

                // over is kept after the phase changes, so its level box can still be read once
                // the run has ended.
                Assert.Equal(1, Get<LevelBox>(over, "levelBox").Level);
                Assert.True(time.TotalSeconds > 0.1, "the time reached: " + time);
                Assert.Equal(time, later);
                Assert.IsType<GamePlayPhase>(Game.Phase);
            });
        }

        [Fact]
        public void QuitButtonEndsTheRunAndClosesTheWindow()
        {
            Isolated(() =>
            {
                bool outlived = false;
                IEnumerable Steps()
                {
                    yield return 10;
                    // (400, 403) is the quit button on the title: the game ends within the next
                    // frames, so the script never sets outlived.
                    foreach (object step in Click(400, 403))
                        yield return step;
                    yield return 30;
                    outlived = true;
                }
                Play(new string[0], Steps());

                Assert.False(outlived);
                // SDL_WasInit returning 0 for video shows the program shut SDL's video down on its
                // way out.
                Assert.Equal(0, Sdl.SDL_WasInit(Sdl.SDL_INIT_VIDEO));
            });
        }
    }
}
