// Stand-in for SQL Server Compact's SqlCeParameterCollection (System.Data.SqlServerCe): the
// parameters of a SqlCeCommand.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The parameters of a command, found by name without regard to case.
    /// </summary>
    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> items = new List<SqlCeParameter>();

        internal SqlCeParameterCollection()
        {
        }

        public override int Count
        {
            get { return this.items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)this.items).SyncRoot; }
        }

        public SqlCeParameter Add(SqlCeParameter value)
        {
            this.items.Add(value);
            return value;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return this.Add(new SqlCeParameter(parameterName, value));
        }

        public override int Add(object value)
        {
            this.items.Add((SqlCeParameter)value);
            return this.items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values) this.Add(value);
        }

        public override void Clear()
        {
            this.items.Clear();
        }

        public override bool Contains(object value)
        {
            return this.items.Contains(value as SqlCeParameter);
        }

        public override bool Contains(string value)
        {
            return this.IndexOf(value) >= 0;
        }

        public void CopyTo(SqlCeParameter[] array, int index)
        {
            this.items.CopyTo(array, index);
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)this.items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return this.items.IndexOf(value as SqlCeParameter);
        }

        public override int IndexOf(string parameterName)
        {
            string bare = Bare(parameterName);
            return this.items.FindIndex(p => string.Equals(Bare(p.ParameterName), bare, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            this.items.Insert(index, (SqlCeParameter)value);
        }

        public override void Remove(object value)
        {
            this.items.Remove((SqlCeParameter)value);
        }

        public override void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            this.items.RemoveAt(this.IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return this.items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            int index = this.IndexOf(parameterName);
            if (index < 0) throw new IndexOutOfRangeException("An SqlCeParameter with ParameterName '" + parameterName + "' is not contained by this SqlCeParameterCollection.");
            return this.items[index];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            this.items[index] = (SqlCeParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            this.items[this.IndexOf(parameterName)] = (SqlCeParameter)value;
        }

        /// <summary>
        /// The value of the parameter a statement names (@name), or null.
        /// </summary>
        internal object ValueOf(string parameterName)
        {
            int index = this.IndexOf(parameterName);
            return index < 0 ? null : this.items[index].Value;
        }

        internal static string Bare(string parameterName)
        {
            return (parameterName ?? string.Empty).TrimStart('@', ':', '$');
        }
    }
}
