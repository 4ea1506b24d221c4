/*
 * Builds a GraphChannelSetup whose units are SI-prefixed forms of UnitSymbol, and can re-apply the
 * same settings to an existing setup. Both methods use a fixed display range of 0 to 999.9, which
 * preferredUnitIndex reads as -999.9 to 999.9. They take the field values current at call time, so
 * a prefixed unit is chosen that keeps CurrentRange within three digits.
 */
using System;
using System.Collections.Generic;

namespace Wrapper
{
    class GraphChannelSetupWithSiUnitsInitializer: IGraphChannelSetupInitializer
    {

        public string UnitSymbol = null;
        public IGraphChannelSetup.Range CurrentRange = default(IGraphChannelSetup.Range);
        public Func<double, string> Formatter = null;

        public GraphChannelSetupWithSiUnitsInitializer(string unitSymbol, IGraphChannelSetup.Range currentRange, Func<double, string> formatter)
        {
            this.UnitSymbol = unitSymbol;
            this.CurrentRange = currentRange;
            this.Formatter = formatter;
        }

        public virtual GraphChannelSetup MakeSetup(GraphType type, IEnumerable<GraphType> availableGraphTypes)
        {
            IGraphChannelSetup.Range displayRange = default(IGraphChannelSetup.Range);
            displayRange.Min = 0.0;
            displayRange.Max = 999.9;
            // The table is rebuilt from UnitSymbol on each call, so changing the field before
            // SetLimits changes the symbols the setup shows.
            IGraphChannelSetup.DisplayUnit[] units = GraphUnitTables.SiUnits(this.UnitSymbol);
            Func<double, string> formatter = this.Formatter;
            GraphChannelSetup setup = new GraphChannelSetup(type, availableGraphTypes, this.CurrentRange, displayRange, units, formatter);
            return setup;
        }

        public virtual void SetLimits(GraphChannelSetup setup)
        {
            IGraphChannelSetup.Range displayRange = default(IGraphChannelSetup.Range);
            displayRange.Min = 0.0;
            displayRange.Max = 999.9;
            IGraphChannelSetup.DisplayUnit[] units = GraphUnitTables.SiUnits(this.UnitSymbol);
            Func<double, string> formatter = this.Formatter;
            setup.SetLimits(this.CurrentRange, displayRange, units, formatter);
        }
    }
}
