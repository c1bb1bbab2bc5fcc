namespace MSSDUtils
{
	using System.Globalization;

	public static class cUtils
	{
		private static readonly string[] sJoinMarkers = { "@LEFT@", "@RIGHT@", "@JOIN@" };

		public static string sysQuotedStr(this string sValue)
		{
			return "'" + sValue + "'";
		}

		public static int sysStringToInt(this string sValue)
		{
			int iValue;
			if (int.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue))
				return iValue;
			return 0;
		}

		// The value comes as a decimal column prints it in the current culture and leaves as a
		// SQL literal with a '.' decimal point.
		public static string sysStringToDecimalAsString(this string sValue)
		{
			decimal dValue;
			if (decimal.TryParse(sValue, NumberStyles.Number, CultureInfo.CurrentCulture, out dValue))
				return dValue.ToString(CultureInfo.InvariantCulture);
			return "0";
		}

		// Returns the first join of sJoins, up to the next @LEFT@, @RIGHT@ or @JOIN@ marker, and
		// takes it off sJoins; "" once none is left.
		public static string sysGetJoin(ref string sJoins)
		{
			if (sJoins.Trim() == "")
			{
				sJoins = "";
				return "";
			}

			int iEnd = sJoins.Length;
			foreach (string sMarker in sJoinMarkers)
			{
				int iFound = sJoins.IndexOf(sMarker, 1, System.StringComparison.Ordinal);
				if (iFound > 0 && iFound < iEnd)
					iEnd = iFound;
			}

			string sJoin = sJoins.Substring(0, iEnd);
			sJoins = sJoins.Substring(iEnd);
			return sJoin;
		}
	}
}
