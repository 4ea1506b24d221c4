namespace Wrapper.FirstDifference
{
    /// <summary>
    /// Callback signatures for difference data and for three graph-limit values.
    /// </summary>
    unsafe delegate void SetDataDelegate(std.qo* p0, int p1, StabilityNumeric p2);
    delegate void SetGraphLimitsDelegate(double p0, double p1, double p2);
}
