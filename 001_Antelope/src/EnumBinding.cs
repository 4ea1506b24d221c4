/*
 * A Binding that always carries the same EnumToBoolConverter, with EnumValue stored as its
 * ConverterParameter, so markup can give the path and the enum value in one expression.
 */
using System;
using System.Windows.Data;

namespace Antelope
{
    class EnumBinding : Binding
    {
        #region Constructors

        public EnumBinding()
        {
            Converter = _converter;
        }

        public EnumBinding(String path)
            : base(path)
        {
            Converter = _converter;
        }

        public EnumBinding(String path, object enumValue)
            : this(path)
        {
            EnumValue = enumValue;
        }

        #endregion

        #region Properties

        public object EnumValue
        {
            get { return ConverterParameter; }
            set { ConverterParameter = value; }
        }

        #endregion

        #region Members

        /// <summary>
        /// Static, so all EnumBindings share one converter; only ConverterParameter differs between
        /// them.
        /// </summary>
        private static EnumToBoolConverter _converter = new EnumToBoolConverter();

        #endregion
    }
}
