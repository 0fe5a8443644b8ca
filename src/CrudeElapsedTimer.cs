/*
 * Counts how many whole intervals have passed since the last Reset, from the frame times it is
 * advanced by.
 */
public class CrudeElapsedTimer
{
    readonly float interval;
    float elapsed;

    public CrudeElapsedTimer(float interval) => this.interval = interval;

    public void Advance(float dt) => elapsed += dt;

    public int TimeOutCount => (int)(elapsed / interval);

    public void Reset() => elapsed = 0;
}
