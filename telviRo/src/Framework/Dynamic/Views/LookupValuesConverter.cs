using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using telviRo.Domain;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// Shows a column that holds its choices as the lookup's values joined with ";" ("3;5;", as the
    /// multiple-row saves read it) as the chosen entries of the lookup's list, and writes the
    /// entries chosen back as their values joined with ";". The first binding is the column, the
    /// second the lookup.
    /// </summary>
    public class LookupValuesConverter : IMultiValueConverter
    {
        #region Methods
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var chosen = values[0].ToSafeString().Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var lookup = values[1] as IEnumerable;
            return lookup == null ? null : lookup.OfType<LookupValue>().Where(l => chosen.Any(v => l.Value.Compare(v))).ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { string.Join(";", ((IEnumerable)value).OfType<LookupValue>().Select(l => l.Value)), Binding.DoNothing };
        }
        #endregion
    }
}
