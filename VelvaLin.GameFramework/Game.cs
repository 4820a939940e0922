/*
 * Forwards each Update and Render call to the current Phase, which must be set first or the call
 * throws NullReferenceException.
 */
namespace VelvaLin.GameFramework
{
    public abstract class Game<TUpdate, TRender>
    {
        public Phase<TUpdate, TRender> Phase { get; set; }

        public void Update(TUpdate e)
        { Phase.Update(e); }

        public void Render(TRender e)
        { Phase.Render(e); }

        public abstract void Run();
        public abstract void Quit();
    }
}
