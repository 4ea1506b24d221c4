/*
 * Declares enums for the add-or-modify choice, a flow status (normal, too low, too high, or both),
 * and the button, icon and result choices for a message box.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using Wrapper;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Windows.Resources;



namespace Antelope
{
    public enum AddModifyAction
    {
        Add,
        Modify
    }

    enum waterFlowStatus
    {
        normal,
        tooLow,
        tooHigh,
        Both
    }

    public enum MsgBoxButton
    {
        OK,
        OKCancel,
        YesNoCancel,
        YesNo
    }
    public enum MsgBoxImage
    {
        None,
        Error,
        Question,
        Exclamation,
        Stop,
        Warning,
        Information
    }
    /// <summary>
    /// Result values start at None, so a default result is None, not Ok.
    /// </summary>
    public enum MsgBoxResult
    {
        None,
        Ok,
        Cancel,
        Yes,
        No
    }
}
