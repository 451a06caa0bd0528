/*
 * Adapts anything that can pause and report its disposal to the IPausable interface, using two
 * delegates supplied by the caller. The disposed delegate is called on every read of Disposed
 * rather than once.
 */
using System;
using UniRx;


public interface IPausable
{
    IObservable<Unit> Disposed { get; }


    void SetPaused(bool value);
}


public static class Pausable
{
    class AnonymousPausable : IPausable
    {
        Func<IObservable<Unit>> disposed;
        Action<bool> setPaused;


        public AnonymousPausable(Func<IObservable<Unit>> disposed, Action<bool> setPaused)
        {
            // Both delegates are required because every member calls one of them.
            if (disposed == null) throw new ArgumentNullException("disposed");
            if (setPaused == null) throw new ArgumentNullException("setPaused");

            this.disposed = disposed;
            this.setPaused = setPaused;
        }


        public IObservable<Unit> Disposed
        {
            get { return disposed(); }
        }


        public void SetPaused(bool value)
        {
            setPaused(value);
        }
    }


    public static IPausable Create(Func<IObservable<Unit>> disposed, Action<bool> setPaused)
    {
        return new AnonymousPausable(disposed, setPaused);
    }


    public static IPausable ToPausable(this GameTimer gameTimer)
    {
        // Maps SetPaused(true) to Pause and false to Unpause; both throw ObjectDisposedException
        // once the timer has ended.
        return Create(() => gameTimer.Disposed,
                      x =>
                      {
                          if (x)
                              gameTimer.Pause();
                          else
                              gameTimer.Unpause();
                      });
    }
}
