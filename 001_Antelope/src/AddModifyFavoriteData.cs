/*
 * Mutable data the add/modify view model reads and writes directly: action, name, range, labels,
 * entered value and units.
 */
namespace Antelope
{
    public class AddModifyFavoriteData
    {
        public AddModifyAction _addModifyAction;
        public string _name;
        public double _minValue;
        public string _minLabel;
        public double _maxValue;
        public string _maxLabel;
        public string _wvlValue;
        public string _captionHeadInfo;
        public string _units;
    }
}
