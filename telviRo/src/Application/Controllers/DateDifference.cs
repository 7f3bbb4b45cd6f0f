/*
 * Computes the years, months and days between two dates by borrow-style subtraction. The
 * constructor orders the two arguments so the earlier date is the start, works out the result
 * once, and exposes it through read-only properties and ToString.
 */
using System;

namespace telviRo.Application.Controllers
{
	// This class determines the date difference between  two dates.
	public class DateDifference
	{		
		private DateTime fromDate;
		
		private DateTime toDate;
		
		private int year,month,day;

        private int[] monthDay = { 31, -1, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 }; // -1 represent February

        public DateDifference(DateTime  d1, DateTime  d2)
		{
			if(d1 > d2)
			{
				fromDate = d2;
				toDate = d1;
			}
			else
			{
				fromDate = d1;
				toDate = d2;
			}
			int flag =0;
			// When the start day is later than the end day, a month is borrowed using the length
			// of the start month. For example, Jan 31 to Mar 1 gives day = 1+31-31 = 1, then month
			// = 3-(1+1) = 1, so the result is 0 years, 1 month and 1 day.
			if(fromDate.Day > toDate.Day)
			{
				flag = monthDay[fromDate.Month-1];
			}
			if(flag ==-1)
			{
				if(DateTime.IsLeapYear(fromDate.Year))
				{
					flag = 29;
				}
				else
				{
					flag =28;
				}
			}
			if(flag!=0)
			{
				day = toDate.Day+flag-fromDate.Day;
				flag=1;
			}
			else
			{
				day = toDate.Day-fromDate.Day;
			}
			if(fromDate.Month+flag > toDate.Month)
			{
				month = (toDate.Month+12)-(fromDate.Month+flag);
				flag=1;
			}
			else
			{
				month = (toDate.Month)-(fromDate.Month+flag);
				flag =0;
			}
			year = toDate.Year-(fromDate.Year+flag);
		}

        public override string ToString()
        {
            return year + " Year(s), " + month + " month(s), " + day + " day(s)";
        }

        public int Years
        {
            get { return year; }
        }

        public int Months
        {
            get { return month; }
        }

        public int Days
        {
            get { return day; }
        }
	}
}
