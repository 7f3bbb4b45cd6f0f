/*
 * Treats two DataRows as equal when their values in one column, named at construction, match
 * according to ObjectExtensions.Compare; hashing uses that same column value.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;

namespace telviRo.Application.Controllers
{
    public class GuidComparer : IEqualityComparer<DataRow>
    {
        private string columnName = String.Empty;
        public GuidComparer(string columnName)
        {
            this.columnName = columnName;
        }

        public bool Equals(DataRow x, DataRow y)
        {
            // A null x gives false, even when y is null too.
            return x != null && ObjectExtensions.Compare(x[columnName], y[columnName]);
        }

        public int GetHashCode(DataRow obj)
        {
            return obj[columnName].GetHashCode();
        }
    }
}
