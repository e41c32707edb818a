using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AudioLogger.Recorder
{
    /// <summary>
    /// A grid column for a TimeSpan value, shown with the cell style's date format (for example
    /// "HH:mm") and edited as text.
    /// </summary>
    public class DataGridViewTimeColumn : DataGridViewColumn
    {
        public DataGridViewTimeColumn()
            : base(new DataGridViewTimeCell())
        {
        }
    }

    public class DataGridViewTimeCell : DataGridViewTextBoxCell
    {
        public override Type ValueType
        {
            get { return typeof(TimeSpan); }
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value is TimeSpan)
                return ExtendedMethods.ToString((TimeSpan)value, string.IsNullOrEmpty(cellStyle.Format) ? "HH:mm" : cellStyle.Format);
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // Mono's grid parses before CellValidating: text that is no time is handed on as it
            // is, so the validating handler sees it and refuses it.
            TimeSpan time;
            return TimeSpan.TryParse(Convert.ToString(formattedValue), out time) ? (object)time : formattedValue;
        }
    }
}
