/*
 * Extends LookupValue with an untyped criterion and two nullable counts. Only Present and
 * NotPresent announce changes, so a new Criteria value goes unannounced.
 */
using telviRo.Application;
using telviRo.Data;
using telviRo.Framework;
namespace telviRo.Domain
{
    public class FilteredLookupValue : LookupValue
    {
        object criteria;
        /// <summary>
        /// Null here means no count has been set.
        /// </summary>
        int? present;
        int? notpresent;
        
        public object Criteria { get { return criteria; } set { criteria = value; } }
        public int? Present { get { return present; } set { present = value; RaisePropertyChanged("Present"); } }
        public int? NotPresent { get { return notpresent; } set { notpresent = value; RaisePropertyChanged("NotPresent"); } }
    }
}
