/*
 * Declares the kinds of scroll request (small or large steps, or thumb tracking) and the statuses
 * an upgrading row can hold.
 */
using Wrapper;
using Microsoft.Win32;
using System.Windows;
using System.Security.Cryptography;
using System.Timers;


namespace Antelope
{
    public enum ScrollRequest
    {
        SmallDecrement,
        SmallIncrement,
        LargeDecrement,
        LargeIncrement,
        ThumbTrack
    };

    public enum UpgradingRowStatus
    {
        erasing, programming, finished, failed, notStarted, skipped
    }
}
