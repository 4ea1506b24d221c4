namespace Antelope
{
    /// <summary>
    /// Input and output for the single-factor calibration dialog; Save writes the edited factor
    /// back into _factor.
    /// </summary>
    class CalibSimpleWindowData
    {
         /// <summary>
        /// Holds specific Device and Detector info so that user will know what device (s)he is calibrating.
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
        /// Overall calibration current factor.
        /// </summary>
        public double _factor;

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
        public CalibSimpleWindowData()
        {
        }
    }
}
