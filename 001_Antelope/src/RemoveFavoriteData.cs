/*
 * Holds the name, listed values, chosen removal index and caption for removing a favorite.
 */
using System.Collections.Generic;
using System.Collections;

namespace Antelope
{
    class RemoveFavoriteData
    {
        public string _name;
        public IEnumerable<string> _values;
        public int _removeIndex;
        public string _captionHeadInfo;
    }
}
