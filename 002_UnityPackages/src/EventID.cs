/// <summary>
/// Event callback type whose EventParams argument defaults to null, plus the event ids.
/// </summary>
public delegate void EventCallBack(EventParams param = null);
public enum EventID
{
    StartTime = 0,
    EndTime = 1,
    CoinRefresh,
}
