namespace SQLiteUtils
{
	using System.Data;
	using Microsoft.Data.Sqlite;

	public class cSQLiteDatabase
	{
		private string sConnectionString;

		public cSQLiteDatabase(string sFileName)
		{
			sConnectionString = new SqliteConnectionStringBuilder { DataSource = sFileName }.ToString();
		}

		// Runs the SQL, a script of several statements too, and loads what it returns into the
		// table instance handed in.
		public void ExecuteQuery(string sSQL, ref DataTable dtResult)
		{
			using (SqliteConnection oConnection = new SqliteConnection(sConnectionString))
			{
				oConnection.Open();
				using (SqliteCommand oCommand = new SqliteCommand(sSQL, oConnection))
				using (SqliteDataReader oReader = oCommand.ExecuteReader())
				{
					dtResult.Load(oReader);
				}
			}
		}
	}
}
