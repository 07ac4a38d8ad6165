/*
 * The contracts MTimer implements: IMTimer is the chainable side that MTimer.Do returns, IMTimerRun
 * the side the runner drives.
 */
namespace Beast.TimerUtils
{
    public delegate void TimerCallback();

    public interface IMTimer
    {
        IMTimer Fixed();
        IMTimer SetTID(uint tid);
        IMTimer Frame();
        IMTimer Wait(float seconds);
        IMTimer Loop(int times = 1);
        IMTimer Once();
        IMTimer Ferver();
        IMTimer RealTime();
        IMTimer Join(TimerCallback callback);
        IMTimer Append(TimerCallback callback);
        IMTimer DontDestroyOnLoad();
        void Pause();
        void Resume();
        void Kill();
    }

    public interface IMTimerRun
    {
        bool isDone { get; }
        void Start();
        void Update();
        void Dispose();
    }
}
