/*
 * Each component hands Update and Render calls to whatever handlers are subscribed to its two
 * events, and does nothing when none are. Phase adds nothing to Component, and the two argument
 * classes carry no data.
 */
namespace VelvaLin.GameFramework
{
    public delegate void UpdateEventHandler<T>(T e);
    public delegate void RenderEventHandler<T>(T e);

    public class UpdateEventArgs
    {
    }

    public class RenderEventArgs
    {
    }

    public abstract class Component<TUpdate, TRender>
    {
        public event UpdateEventHandler<TUpdate> UpdateRequested;
        public event RenderEventHandler<TRender> RenderRequested;

        public void Update(TUpdate e)
        {
            if (UpdateRequested != null)
                UpdateRequested(e);
        }

        public void Render(TRender e)
        {
            if (RenderRequested != null)
                RenderRequested(e);
        }
    }

    public abstract class Phase<TUpdate, TRender> : Component<TUpdate, TRender>
    {
    }
}
