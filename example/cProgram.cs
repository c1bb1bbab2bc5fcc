/*
 * Builds a fresh SQLite definitions database in the temp folder from the Definitions.sql script
 * and fills it with one version, one ERP, one table CLI with three fields and one table
 * definition. It then loads those rows into the static cDefinitions tables and prints the SQL that
 * cDefinitions builds for CLI. The version loads come first because every later load takes the
 * version row read from dtMSSVersions.
 */
namespace MSSDefinitionsExample
{
	using System;
	using System.Data;
	using System.IO;
	using Microsoft.Data.Sqlite;
	using MSSDefinitions;
	using SQLiteUtils;

	// Makes a small definitions database, loads it and prints the SQL of one MS table.
	public class cProgram
	{
		/// <summary>
		/// Fixed path that every run reuses, so Main deletes it before building the database.
		/// </summary>
		private static string sFile = Path.Combine(Path.GetTempPath(), "MSSDefinitionsExample.db");

		public static void Main()
		{
			// File.Delete does not throw when the file is absent, so the first run works too;
			// every run then starts from an empty file.
			File.Delete(sFile);
			cSQLiteDatabase oDatabase = new cSQLiteDatabase(sFile);
			DataTable dtNone = new DataTable();
			// Runs the whole schema script; dtNone only takes whatever the script returns and is
			// not used again.
			oDatabase.ExecuteQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Definitions.sql")), ref dtNone);

			// VALUES is positional, so each value list must follow the column order of its table
			// in Definitions.sql.
			pInsert("INSERT INTO Versions VALUES ($p0, $p1)", "1.0", "2024-01-15");
			pInsert("INSERT INTO ERPs VALUES ($p0)", 1);
			pInsert("INSERT INTO VersionTables VALUES ($p0, $p1, $p2, $p3, $p4, $p5)", "1.0", "CLI", "Clientes", "Customers", "Clientes", "Clients");
			pInsertField(1, "CLICOD", 1, "TXT", 10, 0, "Customer code");
			pInsertField(2, "CLINOM", 0, "TXT", 50, 0, "Name");
			pInsertField(3, "CLISAL", 0, "NUM", 12, 2, "Balance");
			pInsert("INSERT INTO TableDefs VALUES ($p0, $p1, $p2, $p3)", "1.0", "CLI", 1, 1);

			cDefinitions.pLoadMSSVersions(oDatabase);
			cDefinitions.pLoadERPs(oDatabase);
			// The only version inserted, 1.0, is the first and only row.
			DataRow drVersion = cDefinitions.dtMSSVersions.Rows[0];
			cDefinitions.pLoadVersionTables(oDatabase, drVersion);
			cDefinitions.pLoadFieldsDefs(oDatabase, drVersion);
			cDefinitions.pLoadTablesDefinitions(oDatabase, drVersion);
			cDefinitions.pLoadFieldMaps(oDatabase, drVersion);

			DataRow drTable = cDefinitions.dtVersionTables.Rows[0];
			// Keeps CLI's fields sorted by FDIdx; ToTable copies them in that order for the
			// Construct_* calls.
			DataView dvFields = new DataView(cDefinitions.dtFieldsDefs, "FDTableID = 'CLI'", "FDIdx", DataViewRowState.CurrentRows);
			DataTable dtFields = dvFields.ToTable();

			Console.WriteLine("Table: " + cDefinitions.pGetTableDesc("CLI", 3));
			Console.WriteLine("Fields: " + cDefinitions.pGetTableFieldsListQuery("CLI"));
			Console.WriteLine("SQL definitions for ERP 1: " + cDefinitions.pGetNSQLs(oDatabase, drVersion, drTable, cDefinitions.dtERPs.Rows[0]));
			Console.WriteLine(cDefinitions.Construct_CREATE_SQL(dtFields, "CLI"));
			Console.WriteLine(cDefinitions.Construct_CREATE_INDEX_SQL(dtFields, "CLI"));

			// As in the tests, the third argument picks the language of the column captions.
			DataTable dtRecord = cDefinitions.pCreateTableStructure(dvFields, "CLI", "3");
			// Values follow the record's column order: CLICOD, CLINOM, CLISAL.
			dtRecord.Rows.Add("C001", "Ana Silva", 150.75m);
			DataRowView drvRecord = dtRecord.DefaultView[0];
			Console.WriteLine(cDefinitions.Construct_INSERT_SQL(drvRecord, dtFields, "CLI", false, 0));
			Console.WriteLine(cDefinitions.Construct_UPDATE_SQL(drvRecord, dtFields, "CLI", false, 0));
			Console.WriteLine(cDefinitions.Construct_DELETE_SQL(drvRecord, dtFields, "CLI", false, 0));
		}

		/// <summary>
		/// Writes the 17 FieldDefs columns for version 1.0 of CLI, with the same text in all four
		/// description columns.
		/// </summary>
		private static void pInsertField(int iIdx, string sName, int iIsKey, string sType, int iLen, int iDecimals, string sDesc)
		{
			pInsert("INSERT INTO FieldDefs VALUES ($p0, $p1, $p2, $p3, $p4, $p5, $p6, $p7, $p8, $p9, $p10, $p11, $p12, $p13, $p14, $p15, $p16)",
					"1.0", "CLI", iIdx, sName, iIsKey, "", sType, iLen, iDecimals, sDesc, sDesc, sDesc, sDesc, "", "", "", "");
		}

		/// <summary>
		/// Opens a connection for each statement and binds the values in order to $p0, $p1 and so
		/// on.
		/// </summary>
		private static void pInsert(string sSQL, params object[] oValues)
		{
			using (SqliteConnection oConnection = new SqliteConnection("Data Source=" + sFile))
			{
				oConnection.Open();
				SqliteCommand oCommand = new SqliteCommand(sSQL, oConnection);
				for (int i = 0; i < oValues.Length; i++)
					oCommand.Parameters.AddWithValue("$p" + i, oValues[i]);
				oCommand.ExecuteNonQuery();
			}
		}
	}
}
