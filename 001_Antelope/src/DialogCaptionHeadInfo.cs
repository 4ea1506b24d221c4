/*
 * Builds a dialog caption from a head channel in the form "name:head name (s/n:serial)". It
 * returns null for a null channel, and also when formatting throws, after tracing the error.
 */
using System;
using System.Windows;
using Wrapper;

namespace Antelope
{
    class DialogCaptionHeadInfo
    {
        public static string BuildDialogCaption(WHeadChannel channel)
        {
            try
            {
                if (channel != null)
                {
                    return string.Format("{0}:{1} (s/n:{2})", channel.Name,channel.HeadName, channel.HeadSerialNumber);
                }
            }
            catch(Exception ex)
            {
                string msg = "BuildDialgCaption " + ex.Message;
                AppTrace.Trace(Module.VIEWMODEL, Level.ERROR, msg);
            }
            return null;
        }
    }
}
