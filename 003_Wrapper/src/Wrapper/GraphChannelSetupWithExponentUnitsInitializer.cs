/*
 * Builds a GraphChannelSetup with the exponent unit table, and can push the same settings into an
 * existing setup. Both methods use a display range of 0 to 999.9, which preferredUnitIndex treats
 * as -999.9 to 999.9, together with this object's CurrentRange and Formatter as they are at call
 * time.
 */
using System;
using System.Collections.Generic;

namespace Wrapper
{
    class GraphChannelSetupWithExponentUnitsInitializer: IGraphChannelSetupInitializer
    {

        /// <summary>
        /// These fields are public, so callers may change them between calls; SetLimits applies
        /// whatever they hold then.
        /// </summary>
        public IGraphChannelSetup.Range CurrentRange = default(IGraphChannelSetup.Range);
        public Func<double, string> Formatter = null;

        public GraphChannelSetupWithExponentUnitsInitializer(IGraphChannelSetup.Range currentRange, Func<double, string> formatter)
        {
            this.CurrentRange = currentRange;
            this.Formatter = formatter;
        }

        public virtual GraphChannelSetup MakeSetup(GraphType type, IEnumerable<GraphType> availableGraphTypes)
        {
            IGraphChannelSetup.Range displayRange = default(IGraphChannelSetup.Range);
            displayRange.Min = 0.0;
            displayRange.Max = 999.9;
            IGraphChannelSetup.DisplayUnit[] units = GraphUnitTables.ExponentUnits();
            Func<double, string> formatter = this.Formatter;
            GraphChannelSetup setup = new GraphChannelSetup(type, availableGraphTypes, this.CurrentRange, displayRange, units, formatter);
            return setup;
        }

        /// <summary>
        /// Goes through setup.SetLimits, which stores CurrentRange without the Max-over-Min check
        /// and raises one LimitsChangedEvent.
        /// </summary>
        public virtual void SetLimits(GraphChannelSetup setup)
        {
            IGraphChannelSetup.Range displayRange = default(IGraphChannelSetup.Range);
            displayRange.Min = 0.0;
            displayRange.Max = 999.9;
            IGraphChannelSetup.DisplayUnit[] units = GraphUnitTables.ExponentUnits();
            Func<double, string> formatter = this.Formatter;
            setup.SetLimits(this.CurrentRange, displayRange, units, formatter);
        }
    }
}
