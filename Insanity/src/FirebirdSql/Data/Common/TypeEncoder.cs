/*
 * Static helpers turn .NET values into integers: a decimal scaled according to a type code, a time
 * of day in tenths of a millisecond, and a date as a day count.
 */
using System;
using System.Globalization;

using FirebirdSql.Data.Common;

namespace FirebirdSql.Data.Common
{
	internal sealed class TypeEncoder
	{
		#region Static Methods

		public static object EncodeDecimal(decimal d, int scale, int sqltype)
		{
			long factor = 1;		
			if (scale < 0)
			{
				// Scale -2 gives factor 100, so 12.345 becomes 1234 after the casts below
				// truncate.
				factor = (long)Math.Pow(10, scale * -1);
			}	

			// Masking with ~1 clears bit 0, so two codes that differ only in that bit share a
			// case.
			switch (sqltype & ~1)
			{
				case IscCodes.SQL_SHORT:

					short s = (short)(d * (decimal)factor);
					return s;

				case IscCodes.SQL_LONG:

					int i = (int)(d * (decimal)factor);
					return i;

				case IscCodes.SQL_QUAD:
				case IscCodes.SQL_INT64:

					long l = (long)(d * (decimal)factor);						
					return l;

				default:

					return d;
			}
		}

		public static int EncodeTime(DateTime d)
		{
			GregorianCalendar calendar = new GregorianCalendar();
			int result = calendar.GetHour(d) * 3600000 +
						 calendar.GetMinute(d) * 60000 +
						 calendar.GetSecond(d) * 1000 +
						 (int)calendar.GetMilliseconds(d);
			return result * 10;			
		}

		public static int EncodeDate(DateTime d)
		{
			int day, month, year;

			GregorianCalendar calendar = new GregorianCalendar();						

			day = calendar.GetDayOfMonth(d);
			month = calendar.GetMonth(d);
			year = calendar.GetYear(d);			

			if (month > 2) 
			{
				// Counting from March puts any leap day at the end of the year; January and
				// February join the previous year.
				month -= 3;
			}
			else 
			{
				month += 9;
				year -= 1;
			}

			int c = year / 100;
			int ya = year - 100 * c;			
	
			return ((146097 * c) / 4 +
					(1461 * ya) / 4 +
					(153 * month + 2) / 5 +
					day + 1721119 - 2400001);
		}

		#endregion

		#region Constructors

		private TypeEncoder()
		{
		}

		#endregion
	}
}
