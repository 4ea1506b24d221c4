/*
 * Signals setting text that did not parse as a number.
 */
using System;

namespace Wrapper
{
    public class BadCalculationSettingException : Exception
    {
        public BadCalculationSettingException()
            :
                base()
        {
        }
    }
}
