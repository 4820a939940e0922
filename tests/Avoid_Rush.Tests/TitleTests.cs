using System.Drawing;
using System.Linq;
using Avoid_Rush.Components;
using Avoid_Rush.Phases;
using VelvaLin.GameFramework.SdlDotNet;
using Xunit;
using static Avoid_Rush.Tests.GameRun;

namespace Avoid_Rush.Tests
{
    public class TitleTests
    {
        [Fact]
        public void TitleScreenRunsAndIsDrawn()
        {
            Isolated(() =>
            {
                Color field = Color.Empty;
                Color[] band = null;
                Play(new string[0], frame =>
                {
                    if (frame < 60)
                        return true;
                    field = ScreenPixel(20, 290);
                    band = Enumerable.Range(0, 800).Select(x => ScreenPixel(x, 166)).ToArray();
                    return false;
                });

                var title = Assert.IsType<TitlePhase>(Game.Phase);
                Assert.NotEmpty(Get<Field>(title, "field"));
                Assert.True(field.GetBrightness() > 0.98, "the white field: " + field);
                Assert.Contains(Color.FromArgb(39, 39, 39), band);
            });
        }
    }
}
