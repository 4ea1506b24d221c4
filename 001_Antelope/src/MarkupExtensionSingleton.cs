/*
 * Base for converters used in XAML as markup extensions. Every use returns the one static TDerived
 * instance, which is created when the generic type is first initialised. ProvideValue throws
 * unless TDerived matches the actual runtime class.
 */
using System;
using System.Windows.Markup;

namespace Antelope
{
    abstract class MarkupExtensionSingleton<TDerived> : MarkupExtension
        where TDerived : new()
    {
        #region Members

        private static TDerived _instance = new TDerived();

        #endregion

        #region Markup Extension

        public override Object ProvideValue(IServiceProvider serviceProvider)
        {
            if (GetType() != typeof(TDerived))
            {
                throw new ArgumentException("TDerived must be the type of the actual derived class", "TDerived");
            }

            return _instance;
        }         

        #endregion
    }
}
