/// <summary>
/// Maps a float position to a piecewise value: a fixed value before rangeStart, a linear blend from
/// startValue to endValue within [rangeStart, rangeEnd), and a fixed value from rangeEnd on.
/// getCurrentValue truncates that value to an int, while getCurrentRatio divides it by 100.
/// </summary>
[System.Serializable]
public class DCRangeValue
{
    public int beforeValue;
    public int startValue;
    public int endValue;
    public int afterValue;
    public int rangeStart;
    public int rangeEnd;

    /// <summary>
    /// With every value at 100 and a zero-width range, any input yields 100, or a ratio of 1.0.
    /// </summary>
    public DCRangeValue()
    {
        this.beforeValue = 100;
        this.startValue = 100;
        this.endValue = 100;
        this.afterValue = 100;
        this.rangeStart = 0;
        this.rangeEnd = 0;
    }

    public DCRangeValue(int b,int f, int t, int a, int s, int e)
    {
        this.beforeValue = b;
        this.startValue = f;
        this.endValue = t;
        this.afterValue = a;
        this.rangeStart = s;
        this.rangeEnd = e;
    }

    public int getCurrentValue(float rangeVal)
    {
        if (rangeVal < this.rangeStart) {
            return this.beforeValue;
        }
        if (rangeVal >= this.rangeStart && rangeVal < this.rangeEnd) {
            // For example, range 0 to 10 with values 100 to 200 at rangeVal 5 gives t = 0.5 and
            // returns 150.
            return (int)UnityEngine.Mathf.Lerp(this.startValue, this.endValue, (this.rangeEnd == this.rangeStart) ? 0 : (rangeVal - this.rangeStart)/(this.rangeEnd - this.rangeStart));
        } else {
            return this.afterValue;
        }
    }

    public float getCurrentRatio(float rangeVal)
    {
        if (rangeVal < this.rangeStart)
        {
            // Scaling by 100 turns 100 into 1.0 and 50 into 0.5.
            return this.beforeValue / 100.0f;
        }
        if (rangeVal >= this.rangeStart && rangeVal < this.rangeEnd)
        {
            return UnityEngine.Mathf.Lerp(this.startValue, this.endValue, (this.rangeEnd == this.rangeStart) ? 0 : (rangeVal - this.rangeStart) / (this.rangeEnd - this.rangeStart)) / 100.0f ;
        }
        else
        {
            return this.afterValue / 100.0f;
        }
    }
}
