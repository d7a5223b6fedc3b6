/// <summary>
/// Counts seconds while ticking; it stops by itself once past its length.
/// </summary>
public class Timer
{
    public bool _isTicking;
    public float _currentTime;
    private float _时长;

    public Timer(float seconds)
    {
        _时长 = seconds;
    }

    public void StartTimer()
    {
        _isTicking = true;
    }

    public void StopTimer()
    {
        _isTicking = false;
    }

    public void ReStartTimer()
    {
        _currentTime = 0;
        _isTicking = true;
    }

    public void UpdateTimer(float deltaTime)
    {
        if (!_isTicking)
            return;
        _currentTime += deltaTime;
        if (_currentTime > _时长)
        {
            _isTicking = false;
        }
    }
}
