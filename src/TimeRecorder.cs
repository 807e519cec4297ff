/// <summary>
/// Accumulates the deltaTime passed to Update only while started; StopRecord pauses without
/// clearing the total, and Reset zeroes the total without changing whether recording continues.
/// </summary>
public class TimeRecorder
{
    private float _recordTime;
    private bool _isStart;

    public void Reset()
    {
        _recordTime = 0;
    }

    public void StartRecord()
    {
        _isStart = true;
    }

    public void StopRecord()
    {
        _isStart = false;
    }

    public float GetTimeRecord()
    {
        return _recordTime;
    }

    public void Update(float deltaTime)
    {
        if (_isStart)
        {
            _recordTime += deltaTime;
        }
    }
}
