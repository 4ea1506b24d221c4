// Stand-in for the SciChart WPF chart library (Abt.Controls.SciChart): visible ranges of the axes.
using System;

namespace Abt.Controls.SciChart
{
    public interface IRange
    {
        IComparable Min { get; set; }
        IComparable Max { get; set; }
        bool IsValueWithinRange(IComparable value);
    }

    public enum AutoRange { Once, Always, Never }

    /// <summary>
    /// Min and Max are plain properties here, where SciChart's ranges raise PropertyChanged on
    /// them, so bindings do not see a change.
    /// </summary>
    public abstract class Range<T> : IRange where T : IComparable
    {
        protected Range() { }
        protected Range(T min, T max) { Min = min; Max = max; }

        public T Min { get; set; }
        public T Max { get; set; }

        IComparable IRange.Min { get { return Min; } set { Min = (T)value; } }
        IComparable IRange.Max { get { return Max; } set { Max = (T)value; } }

        public bool IsValueWithinRange(IComparable value)
        {
            T v = (T)Convert.ChangeType(value, typeof(T));
            return v.CompareTo(Min) >= 0 && v.CompareTo(Max) <= 0;
        }

        public override bool Equals(object obj)
        {
            Range<T> other = obj as Range<T>;
            return other != null && other.GetType() == GetType() && Equals(Min, other.Min) && Equals(Max, other.Max);
        }

        public override int GetHashCode() { return (Min == null ? 0 : Min.GetHashCode()) ^ (Max == null ? 0 : Max.GetHashCode()); }
    }

    public class DoubleRange : Range<double>
    {
        public DoubleRange() { }
        public DoubleRange(double min, double max) : base(min, max) { }

        public double Diff { get { return Max - Min; } }
    }

    public class DateRange : Range<DateTime>
    {
        public DateRange() { }
        public DateRange(DateTime min, DateTime max) : base(min, max) { }

        public TimeSpan Diff { get { return Max - Min; } }
    }
}
