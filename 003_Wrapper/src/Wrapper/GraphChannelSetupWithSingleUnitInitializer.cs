/*
 * Builds or updates a GraphChannelSetup with the table from GraphUnitTables.SingleUnit.
 * DisplayUnitRange is passed as both the current range and the display range, so the graph limits
 * equal the display limits. Unlike the SI and exponent initializers, it has no fixed 0 to 999.9
 * display range.
 */
using System;
using System.Collections.Generic;

namespace Wrapper
{
    class GraphChannelSetupWithSingleUnitInitializer: IGraphChannelSetupInitializer
    {

        public string UnitSymbol = null;
        public IGraphChannelSetup.Range DisplayUnitRange = default(IGraphChannelSetup.Range);
        public Func<double, string> Formatter = null;

        public GraphChannelSetupWithSingleUnitInitializer(string unitSymbol, IGraphChannelSetup.Range displayUnitRange, Func<double, string> formatter)
        {
            this.UnitSymbol = unitSymbol;
            this.DisplayUnitRange = displayUnitRange;
            this.Formatter = formatter;
        }

        public virtual GraphChannelSetup MakeSetup(GraphType type, IEnumerable<GraphType> availableGraphTypes)
        {
            IGraphChannelSetup.DisplayUnit[] units = GraphUnitTables.SingleUnit(this.UnitSymbol);
            Func<double, string> formatter = this.Formatter;
            GraphChannelSetup setup = new GraphChannelSetup(type, availableGraphTypes, this.DisplayUnitRange, this.DisplayUnitRange, units, formatter);
            return setup;
        }

        public virtual void SetLimits(GraphChannelSetup setup)
        {
            IGraphChannelSetup.DisplayUnit[] units = GraphUnitTables.SingleUnit(this.UnitSymbol);
            Func<double, string> formatter = this.Formatter;
            // Reads the public fields at call time, so changes made after MakeSetup take effect
            // here.
            setup.SetLimits(this.DisplayUnitRange, this.DisplayUnitRange, units, formatter);
        }
    }
}
