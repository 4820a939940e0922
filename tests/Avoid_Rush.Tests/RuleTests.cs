/*
 * Unit tests for the rules the game parts depend on: settings checks and spawn positions of
 * SquareGenerator, the stepping and wrapping of Counter, and weighted draws from
 * ProbabilisticList. The generator test builds its field inside an iterator handed to Play,
 * collects results into outer variables, and asserts on them after Play returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Avoid_Rush.Components;
using VelvaLin.GameFramework;
using Xunit;
using static Avoid_Rush.Tests.GameRun;

namespace Avoid_Rush.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void SquareGeneratorChecksItsSettingsAndSendsSquaresInFromTheEdge()
        {
            Isolated(() =>
            {
                var messages = new List<string>();
                // Stays null until Play runs the iterator, which fills it.
                List<Square> squares = null;
                IEnumerable Steps()
                {
                    var field = new Field();
                    var generator = new SquareGenerator(field)
                    {
                        Direction = Direction.Vertical,
                        RangeMax = 300, RangeMin = 100, MaxSize = 50, MinSize = 10, MaxSpeed = 5, MinSpeed = 1
                    };
                    // Each setter breaks one rule against the initializer's values; for example,
                    // 201 is wider than the 200-wide range 100 to 300, and a RangeMin of 260
                    // leaves 40, less than MaxSize 50.
                    var wrong = new Action[]
                    {
                        () => generator.Interval = 0,
                        () => generator.MinSize = 0,
                        () => generator.MinSize = 60,
                        () => generator.MaxSize = 5,
                        () => generator.MaxSize = 201,
                        () => generator.MinSpeed = 0,
                        () => generator.MinSpeed = 6,
                        () => generator.MaxSpeed = 0.5f,
                        () => generator.RangeMin = 301,
                        () => generator.RangeMin = 260,
                        () => generator.RangeMax = 99,
                        () => generator.RangeMax = 140,
                    };
                    // Select keeps the array order, so the messages line up with the expected list
                    // below.
                    messages.AddRange(wrong.Select(set => Assert.Throws<FormatException>(set).Message));

                    // With an interval of 1, each of the 50 updates adds one square, hence the
                    // count of 50.
                    generator.Interval = 1;
                    for (int i = 0; i < 50; i++)
                        generator.Update(null);
                    squares = field.ToList();
                    yield break;
                }
                Play(new string[0], Steps());

                Assert.Equal(new[]
                {
                    "インターバルは0より大きい必要があります",
                    "最小サイズは0以上である必要があります",
                    "最小サイズは最大サイズより小さい必要があります",
                    "最大サイズは最小サイズより大きい必要があります",
                    "最大サイズは範囲より小さい必要があります",
                    "最低速度は0より大きい必要があります",
                    "最低速度は最高速度より小さい必要があります",
                    "最高速度は最低速度より大きい必要があります",
                    "範囲の最小値は最大値より小さい必要があります",
                    "範囲は最大サイズより広い必要があります",
                    "範囲の最大値は最小値より大きい必要があります",
                    "範囲は最大サイズより広い必要があります",
                }, messages);
                Assert.Equal(50, squares.Count);
                Assert.All(squares, square =>
                {
                    // The range is 100 to 300, and the checked band sits 5 inside each edge.
                    Assert.InRange(square.Location.X, 105, 295);
                    // A square above the field must move down; otherwise it must be below 500 and
                    // move up, so each enters from an edge.
                    Assert.True(square.Location.Y < 0 ? square.Velocity.Y > 0 : square.Location.Y > 500 && square.Velocity.Y < 0);
                    Assert.InRange(square.Velocity.Length, 1, 5);
                });
            });
        }

        [Fact]
        public void CounterStepsEveryFramesPerStepByItsIncrementAndWraps()
        {
            // The expected values show the value stepping on every third update and wrapping at 2:
            // 0,0,1 and then back to 0 on the sixth.
            var blink = new Counter(2, 3);
            // Steps by 2 on each update modulo 5: 2, 4, 6→1, 3, 5→0.
            var interval = new Counter(5) { Increment = 2 };
            var blinks = new List<int>();
            var intervals = new List<int>();
            for (int i = 0; i < 7; i++)
            {
                blink.Update(null);
                interval.Update(null);
                blinks.Add(blink.Value);
                intervals.Add(interval.Value);
            }

            Assert.Equal(new[] { 0, 0, 1, 1, 1, 0, 0 }, blinks);
            Assert.Equal(new[] { 2, 4, 1, 3, 0, 2, 4 }, intervals);
        }

        [Fact]
        public void ProbabilisticListDrawsItemsByTheirWeights()
        {
            var list = new ProbabilisticList<bool>();
            list[true] = 1U;
            list[false] = 3U;
            // With weights 1 and 3, true is expected about a quarter of the time, about 5000 of
            // 20000 draws, hence the 4500 to 5500 band.
            int trues = Enumerable.Range(0, 20000).Count(i => list.GetRandomItem());
            // A weight of zero must keep true out of all later draws.
            list[true] = 0U;

            Assert.InRange(trues, 4500, 5500);
            Assert.DoesNotContain(true, Enumerable.Range(0, 1000).Select(i => list.GetRandomItem()));
        }
    }
}
