/*
 * Pairs display text with an untyped value and filter value. None of the three setters raises a
 * change notification, so listeners are not told of later assignments.
 */
using telviRo.Application;
using telviRo.Data;
using telviRo.Framework;
namespace telviRo.Domain
{
    public class LookupValue : Model
    {
        string display;
        object _value;
        object _filtervalue;

        public string Display { get { return display; } set { display = value; } }
        public object Value { get { return _value; } set { _value = value; } }
        public object FilterValue { get { return _filtervalue; } set { _filtervalue = value; } }
    }
}
