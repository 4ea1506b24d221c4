namespace Antelope
{
    /// <summary>
    /// Data for a dialog with an overall and a laser-specific factor plus a sensitivity value
    /// returned to the caller.
    /// </summary>
    class CalibThPowWindowData
    {
        /// <summary>
        /// Holds specific Device and Detector info so that user will know what device (s)he is calibratink.
        /// </summary>
        public string _captionHeadInfo;

        /// <summary>
        /// Holds most recent power/energy/frequency reading as macro variable for use in viewmodel.
        /// </summary>
        public double _reading;
        
        /// <summary>
        /// Holds currently lasing laser ID so that laser-specific calibration factor can be displayed in detail view.
        /// </summary>
        public string _currentLaser;

        /// <summary>
        /// Represents 'pre-tweak' overall calibration factor based on formula: InstOverallCalibFactor = 0.5 * DiscrimCalibFactor + 0.25 * Slider1CalibFactor  + 0.25 * Slider2CalibFactor;
        /// </summary>
        public double _factorOverall;

        /// <summary>
        /// Represents 'pre-tweak' laser-specific factor based on formula: curr_laserSpecCalFactor = DiscrimCalibFactor + Slider1CalibFactor  + Slider2CalibFactor;) * curr_userMultiInstFactor
        /// '... * curr_userMultiInstFactor' has now been removed so that we don't divide by zero when different instruments are displaying the same laser
        /// </summary>
        public double _factorLaser;

        /// <summary>
        /// Optical Tweak value where user can change detectors value by 3% (+/-) of normal
        /// </summary>
        public double _userMultiInstFactor;

        /// <summary>
        /// Holds Sensitivity value that we can pass back to LiveChannel if user changes it in Advanced Settings
        /// </summary>
        public double _sensitivity;

        /// <summary>
        /// Placeholder for max ref units (i.e. Watts, Joules, Hz) so that can display diff. value if reading is 0.
        /// </summary>
        public string _maxRefUnits;

        /// <summary>
        /// Callback for lambda function that formats measured value to 4 significant digits.
        /// </summary>
        public LiveChannelWindowViewModel.FormatMeasureDelegate _formatMeasureCallback;

        /// <summary>
        /// Fields are filled by the caller after construction; none is set here.
        /// </summary>
        public CalibThPowWindowData()
        {
        }
    }
}
