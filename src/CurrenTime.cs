// the server time in milliseconds since 0001-01-01 (DateTime.Ticks / 10000)
public class CurrenTime
{
    public long currentTime;
}
