namespace Wrapper.ContinuousCurve
{
    /// <summary>
    /// Callback signature that receives three native pointers to curve data.
    /// </summary>
    unsafe delegate void SetDataDelegate(boost.mi* p0, boost.mi* p1, boost.mi* p2);
}
