/*
 * Read-only holder for two outer-distance values, a has-size flag and a maximum spot size. Values
 * are set only through a constructor.
 */
using System.Runtime.InteropServices;

namespace Wrapper
{
    public class WBeamTrackInfo
    {
        bool _hasSize;
        double _posOuterDistanceX;
        double _posOuterDistanceY;
        double _maxSpotSize;

        /// <summary>
        /// MarshalAs I1 makes the bool cross the native boundary as a single byte instead of the
        /// four-byte default; the HasSize getter uses the same form for its return value.
        /// </summary>
        public WBeamTrackInfo ( double x, double y, [MarshalAs(UnmanagedType.I1)] bool hasSize, double maxSize )
        {
            _posOuterDistanceX = x;
            _posOuterDistanceY = y;
            _hasSize = hasSize;
            _maxSpotSize = maxSize;
        }

        /// <summary>
        /// The parameterless form gives zero distances, no size and a zero spot size.
        /// </summary>
        public WBeamTrackInfo ()
            : base ()
        {
            _posOuterDistanceX = 0;
            _posOuterDistanceY = 0;
            _hasSize = false;
            _maxSpotSize = 0;
        }

        public bool HasSize
        {
            [return: MarshalAs( UnmanagedType.I1 )]
            get
            {
                return _hasSize;
            }
        }

        public double PosOuterDistanceX
        {
            get
            {
                return _posOuterDistanceX;
            }
        }

        public double PosOuterDistanceY
        {
            get
            {
                return _posOuterDistanceY;
            }
        }

        public double MaxSpotSize
        {
            get
            {
                return _maxSpotSize;
            }
        }
    }
}
