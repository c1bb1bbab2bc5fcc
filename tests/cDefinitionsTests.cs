// The loaded definitions are static tables shared by every test, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MSSDefinitions.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.IO;
	using Microsoft.Data.Sqlite;
	using SQLiteUtils;
	using Xunit;

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own database file and
	/// reloads the static cDefinitions tables; Dispose then removes the file.
	/// </summary>
	public class cDefinitionsTests : IDisposable
	{
		/// <summary>
		/// A GUID name, so no two instances share a file.
		/// </summary>
		private string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
		private cSQLiteDatabase oDatabase;
		/// <summary>
		/// The 2.0 row; the loaded versions come sorted as 1.0, 2.0 although 2.0 is inserted first,
		/// so the constructor takes Rows[1].
		/// </summary>
		private DataRow drVersion;

		// A definitions database of two versions: 2.0 has the tables CLI (a key after a non-key
		// field) and ART (indexes 2 and 10), 1.0 only CLI with one field.
		public cDefinitionsTests()
		{
			oDatabase = new cSQLiteDatabase(sFile);
			DataTable dtNone = new DataTable();
			oDatabase.ExecuteQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Definitions.sql")), ref dtNone);

			// Rows go in out of the order the loads return them in, so the assertions show the
			// sorting the loads apply.
			pInsert("Versions", "2.0", "2024-03-01");
			pInsert("Versions", "1.0", "2023-03-01");
			pInsert("ERPs", 2);
			pInsert("ERPs", 1);
			pInsert("VersionTables", "2.0", "CLI", "Clientes", "Customers", "Clientes ES", "Clients");
			pInsert("VersionTables", "2.0", "ART", "Artigos", "Items", "Articulos", "Articles");
			pInsert("VersionTables", "1.0", "CLI", "Clientes 1", "Customers 1", "Clientes ES 1", "Clients 1");
			// ART index 10 goes in before index 2; the loaded order 2,10 shows the rows are sorted
			// by index value, not in insert order.
			pInsertField("2.0", "ART", 10, "ARTDES", 0, "TXT");
			pInsertField("2.0", "ART", 2, "ARTCOD", 1, "TXT");
			pInsertField("2.0", "CLI", 1, "CLICOD", 1, "TXT");
			pInsertField("2.0", "CLI", 2, "CLINOM", 0, "TXT");
			// CLIZON is a key that follows the non-key CLINOM, so the key lists must pick up
			// non-adjacent fields.
			pInsertField("2.0", "CLI", 3, "CLIZON", 1, "TXT");
			pInsertField("2.0", "CLI", 4, "CLISAL", 0, "NUM");
			pInsertField("2.0", "CLI", 5, "CLIOBS", 0, "MEM");
			pInsertField("1.0", "CLI", 1, "CLICOD", 1, "TXT");
			// The third value is TDERP: CLI has two definitions for ERP 1 and one for ERP 2.
			pInsert("TableDefs", "2.0", "CLI", 1, 2);
			pInsert("TableDefs", "2.0", "CLI", 1, 1);
			pInsert("TableDefs", "2.0", "CLI", 2, 1);
			pInsert("TableDefs", "1.0", "CLI", 1, 1);
			pInsert("FieldMaps", "2.0", "CLI", 2, 1, 1);
			pInsert("FieldMaps", "2.0", "CLI", 1, 1, 1);
			// The 1.0 rows are here only to be left out of a 2.0 load.
			pInsert("FieldMaps", "1.0", "CLI", 1, 1, 1);

			cDefinitions.pLoadMSSVersions(oDatabase);
			drVersion = cDefinitions.dtMSSVersions.Rows[1];
			cDefinitions.pLoadERPs(oDatabase);
			cDefinitions.pLoadVersionTables(oDatabase, drVersion);
			cDefinitions.pLoadFieldsDefs(oDatabase, drVersion);
			cDefinitions.pLoadTablesDefinitions(oDatabase, drVersion);
			cDefinitions.pLoadFieldMaps(oDatabase, drVersion);
		}

		public void Dispose()
		{
			// Pooled connections can still hold the file open, so they are released before the
			// delete.
			SqliteConnection.ClearAllPools();
			File.Delete(sFile);
		}

		/// <summary>
		/// Only the values are bound as parameters; the table name goes into the SQL text, so it
		/// must be one of the fixed names used above.
		/// </summary>
		private void pInsert(string sTable, params object[] oValues)
		{
			using (SqliteConnection oConnection = new SqliteConnection("Data Source=" + sFile))
			{
				oConnection.Open();
				SqliteCommand oCommand = oConnection.CreateCommand();
				List<string> sNames = new List<string>();
				for (int i = 0; i < oValues.Length; i++)
				{
					sNames.Add("$p" + i);
					oCommand.Parameters.AddWithValue("$p" + i, oValues[i]);
				}
				oCommand.CommandText = "INSERT INTO " + sTable + " VALUES (" + string.Join(", ", sNames) + ")";
				oCommand.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Every field gets length 10 and 2 decimals, which the CREATE test expects back, and
		/// descriptions of the name plus PT, EN, ES or FR.
		/// </summary>
		private void pInsertField(string sVersion, string sTable, int iIdx, string sName, int iKey, string sType)
		{
			pInsert("FieldDefs", sVersion, sTable, iIdx, sName, iKey, "", sType, 10, 2,
					sName + " PT", sName + " EN", sName + " ES", sName + " FR", "", "", "", "");
		}

		private static DataView pFields(string sTableId)
		{
			// The table id is quoted into the filter expression; rows come sorted by FDIdx.
			return new DataView(cDefinitions.dtFieldsDefs, "FDTableID = '" + sTableId + "'", "FDIdx", DataViewRowState.CurrentRows);
		}

		/// <summary>
		/// Joins one column's values in row order, so the assertions check order as well as
		/// content.
		/// </summary>
		private static string pColumn(DataTable dtTable, string sColumn)
		{
			List<string> sValues = new List<string>();
			foreach (DataRow dr in dtTable.Rows)
				sValues.Add(dr[sColumn].ToString());
			return string.Join(",", sValues);
		}

		// A CLI record of the version's structure.
		private static DataRowView pNewRecord()
		{
			// The values follow CLI's field order; the apostrophe in O'Neil lets the SQL tests
			// check quote doubling.
			DataTable dtRecord = cDefinitions.pCreateTableStructure(pFields("CLI"), "CLI", "3");
			dtRecord.Rows.Add("1", "O'Neil", "2", 12.5m, "");
			return dtRecord.DefaultView[0];
		}

		[Fact]
		public void LoadsTheDefinitionsOfOneVersion()
		{
			Assert.Equal("1.0,2.0", pColumn(cDefinitions.dtMSSVersions, "VSVersion"));
			Assert.Equal("1,2", pColumn(cDefinitions.dtERPs, "ERPIdx"));
			Assert.Equal("ART,CLI", pColumn(cDefinitions.dtVersionTables, "VTID"));
			// Version 2.0's seven fields: ART's 2,10 first, then CLI's 1 to 5.
			Assert.Equal("2,10,1,2,3,4,5", pColumn(cDefinitions.dtFieldsDefs, "FDIdx"));
			Assert.Equal("1,1,2", pColumn(cDefinitions.dtTableDefinitions, "TDERP"));
			Assert.Equal("1,2", pColumn(cDefinitions.dtFieldMaps, "FMFldIdx"));
			// The test expects loaded rows to carry no pending changes.
			Assert.Equal(DataRowState.Unchanged, cDefinitions.dtFieldMaps.Rows[0].RowState);
		}

		[Fact]
		public void AReloadDropsWhatWasLoadedBefore()
		{
			// Holds the table instance and a view on it across a reload with version 1.0.
			DataTable dtBefore = cDefinitions.dtFieldsDefs;
			DataView dvCli = pFields("CLI");
			cDefinitions.pLoadMSSVersions(oDatabase);
			cDefinitions.pLoadFieldsDefs(oDatabase, cDefinitions.dtMSSVersions.Rows[0]);
			GC.KeepAlive(dvCli);

			// The reload must keep the same table instance, clear the 2.0 rows, leaving only
			// CLICOD, and keep 17 columns rather than add the columns again.
			Assert.Same(dtBefore, cDefinitions.dtFieldsDefs);
			Assert.Equal(2, cDefinitions.dtMSSVersions.Rows.Count);
			Assert.Equal("CLICOD", pColumn(cDefinitions.dtFieldsDefs, "FDName"));
			Assert.Equal(17, cDefinitions.dtFieldsDefs.Columns.Count);
		}

		[Fact]
		public void DescribesATableInALanguage()
		{
			// Codes 1 to 4 map to the first, third, second and fourth description columns, so 2
			// gives "Clientes ES" and 3 gives "Customers"; an unknown code such as 9 falls back to
			// the first.
			Assert.Equal("Clientes", cDefinitions.pGetTableDesc("CLI", 1));
			Assert.Equal("Clientes ES", cDefinitions.pGetTableDesc("CLI", 2));
			Assert.Equal("Customers", cDefinitions.pGetTableDesc("CLI", 3));
			Assert.Equal("Clients", cDefinitions.pGetTableDesc("CLI", 4));
			Assert.Equal("Clientes", cDefinitions.pGetTableDesc("CLI", 9));
		}

		[Fact]
		public void EditsATableFieldList()
		{
			DataRow drTable = cDefinitions.dtVersionTables.Select("VTID = 'CLI'")[0];
			string sMsg;

			// The new field takes index 6, one past CLIOBS at 5, and has an empty name.
			Assert.True(cDefinitions.pAddNewField(drVersion, drTable, out sMsg));
			Assert.Equal("", sMsg);
			DataRow drNew = cDefinitions.pGetFieldDef("CLI", 6);
			Assert.Equal("", drNew["FDName"].ToString());

			// The empty field moves to 5, before CLIOBS, and shows as an empty entry in the list.
			cDefinitions.pSwapFieldWithPrior("CLI", drNew);
			Assert.Equal("CLICOD,CLINOM,CLIZON,CLISAL,,CLIOBS", cDefinitions.pGetTableFieldsListQuery("CLI"));
			cDefinitions.pSwapFieldWithNext("CLI", cDefinitions.pGetFieldDef("CLIZON"));
			Assert.Equal("CLICOD,CLINOM,CLISAL,CLIZON,,CLIOBS", cDefinitions.pGetTableFieldsListQuery("CLI"));

			// After the swaps the indexes are CLICOD 1, CLINOM 2, CLISAL 3, CLIZON 4, the new
			// field 5 and CLIOBS 6; the delete leaves 1,3,4,5,6 and pReOrderFields renumbers them
			// 1 to 5.
			cDefinitions.pDeleteField(cDefinitions.pGetFieldDef("CLINOM"));
			cDefinitions.pReOrderFields(pFields("CLI"));
			Assert.Equal("1,2,3,4,5", pColumn(pFields("CLI").ToTable(), "FDIdx"));
			Assert.Equal("CLICOD,CLISAL,CLIZON,,CLIOBS", cDefinitions.pGetTableFieldsListQuery("CLI"));
		}

		[Fact]
		public void NumbersANewFieldWithinItsTableAndVersion()
		{
			DataRow drArt = cDefinitions.dtVersionTables.Select("VTID = 'ART'")[0];
			DataRow drOldVersion = cDefinitions.dtMSSVersions.Rows[0];
			string sMsg;

			// In 2.0, ART's highest index is 10, so the new field gets 11; version 1.0 has no ART
			// fields, so there it gets 1; both rows are appended at the end.
			cDefinitions.pAddNewField(drVersion, drArt, out sMsg);
			cDefinitions.pAddNewField(drOldVersion, drArt, out sMsg);

			Assert.Equal("2,10,1,2,3,4,5,11,1", pColumn(cDefinitions.dtFieldsDefs, "FDIdx"));
		}

		[Fact]
		public void AFailedAddLeavesTheFieldsUnchanged()
		{
			// A detached row whose id holds an apostrophe; the add must fail, report an error text
			// and leave all seven fields in place.
			DataRow drTable = cDefinitions.dtVersionTables.NewRow();
			drTable["VTID"] = "O'NEIL";
			string sMsg;

			Assert.False(cDefinitions.pAddNewField(drVersion, drTable, out sMsg));
			Assert.StartsWith("Error adding field (", sMsg);
			Assert.Equal(7, cDefinitions.dtFieldsDefs.Rows.Count);
		}

		[Fact]
		public void SwapsStopAtEitherEnd()
		{
			// Moving the first field back or the last field forward changes nothing.
			cDefinitions.pSwapFieldWithPrior("CLI", cDefinitions.pGetFieldDef("CLICOD"));
			cDefinitions.pSwapFieldWithNext("CLI", cDefinitions.pGetFieldDef("CLIOBS"));

			Assert.Equal("CLICOD,CLINOM,CLIZON,CLISAL,CLIOBS", cDefinitions.pGetTableFieldsListQuery("CLI"));
		}

		[Fact]
		public void LooksUpFields()
		{
			List<string> sFields, sTypes;
			cDefinitions.pGetTableFieldsList("CLI", out sFields, out sTypes);
			DataRow drField = cDefinitions.pGetFieldDef("CLINOM");

			Assert.Equal("CLICOD,CLINOM,CLIZON,CLISAL,CLIOBS", string.Join(",", sFields));
			Assert.Equal("TXT,TXT,TXT,NUM,MEM", string.Join(",", sTypes));
			Assert.Equal("CLICOD,CLINOM,CLIZON,CLISAL,CLIOBS", cDefinitions.pGetTableFieldsListQuery("CLI"));
			Assert.Equal("CLIZON", cDefinitions.pGetFieldDef("CLI", 3)["FDName"]);
			// A name that no field has gives null.
			Assert.Null(cDefinitions.pGetFieldDef("NONE"));
			// Field descriptions use other codes than pGetTableDesc: 3 is EN, 5 FR, 7 ES, and
			// anything else, here 14 and 1, gives PT.
			Assert.Equal("CLINOM EN", cDefinitions.pGetFieldDesc(drField, "3"));
			Assert.Equal("CLINOM FR", cDefinitions.pGetFieldDesc(drField, "5"));
			Assert.Equal("CLINOM ES", cDefinitions.pGetFieldDesc(drField, "7"));
			Assert.Equal("CLINOM PT", cDefinitions.pGetFieldDesc(drField, "14"));
			Assert.Equal("CLINOM PT", cDefinitions.pGetFieldDesc(drField, "1"));
		}

		[Fact]
		public void CountsATableSQLDefinitionsForAnERP()
		{
			DataRow drTable = cDefinitions.dtVersionTables.Select("VTID = 'CLI'")[0];

			// dtERPs is sorted, so Rows[0] is ERP 1 with two definitions and Rows[1] is ERP 2 with
			// one.
			Assert.Equal(2, cDefinitions.pGetNSQLs(oDatabase, drVersion, drTable, cDefinitions.dtERPs.Rows[0]));
			Assert.Equal(1, cDefinitions.pGetNSQLs(oDatabase, drVersion, drTable, cDefinitions.dtERPs.Rows[1]));
		}

		[Fact]
		public void BuildsATableRecordStructure()
		{
			// Code 7 gives ES captions; NUM maps to decimal and MEM to string; the key is CLICOD
			// and CLIZON.
			DataTable dtRecord = cDefinitions.pCreateTableStructure(pFields("CLI"), "CLI", "7");

			Assert.Equal("CLINOM ES", dtRecord.Columns["CLINOM"].Caption);
			Assert.Equal(typeof(decimal), dtRecord.Columns["CLISAL"].DataType);
			Assert.Equal(typeof(string), dtRecord.Columns["CLIOBS"].DataType);
			Assert.Equal(new[] { "CLICOD", "CLIZON" }, Array.ConvertAll(dtRecord.PrimaryKey, dc => dc.ColumnName));
		}

		[Fact]
		public void KeysTheBackDatabaseRecordByTerminal()
		{
			// With the last flag set, captions are the field names, TERTER joins the key as an
			// int, and TERST3, TERDSC and TERGRP are named after the id passed, here TER.
			DataTable dtRecord = cDefinitions.pCreateTableStructure(pFields("CLI"), "TER", "1", true);

			Assert.Equal("CLIOBS", dtRecord.Columns["CLIOBS"].Caption);
			Assert.Equal(new[] { "CLICOD", "CLIZON", "TERTER" }, Array.ConvertAll(dtRecord.PrimaryKey, dc => dc.ColumnName));
			Assert.Equal(typeof(int), dtRecord.Columns["TERTER"].DataType);
			Assert.True(dtRecord.Columns.Contains("TERST3") && dtRecord.Columns.Contains("TERDSC") && dtRecord.Columns.Contains("TERGRP"));
		}

		[Fact]
		public void BuildsAnERPSelectFromItsFieldMaps()
		{
			// Only ERP 1's rows count: CLICOD's value is used as given, an empty TXT value becomes
			// '' and an empty NUM value 0, and the %OPTIONS% value becomes the CASE expression in
			// the expected SQL.
			DataTable dtMaps = new DataTable();
			dtMaps.Columns.Add("NSQL");
			dtMaps.Columns.Add("ERP", typeof(int));
			dtMaps.Columns.Add("Field");
			dtMaps.Columns.Add("DefValue");
			dtMaps.Rows.Add("1", 1, "CLICOD", "CLI.COD");
			dtMaps.Rows.Add("1", 2, "CLICOD", "C.CODIGO");
			dtMaps.Rows.Add("1", 1, "CLINOM", "");
			dtMaps.Rows.Add("1", 1, "CLISAL", "");
			dtMaps.Rows.Add("1", 1, "CLITIP", "%OPTIONS%.@CASE@CLI.TIPO@WHEN @1@THEN@'A'@ELSE @'B'@END@");
			DataTable dtFields = new DataTable();
			dtFields.Columns.Add("Name");
			dtFields.Columns.Add("Type");
			dtFields.Rows.Add("CLICOD", "TXT");
			dtFields.Rows.Add("CLINOM", "TXT");
			dtFields.Rows.Add("CLISAL", "NUM");
			dtFields.Rows.Add("CLITIP", "TXT");
			DataTable dtTable = new DataTable();
			dtTable.Columns.Add("NSQL");
			dtTable.Columns.Add("ERP", typeof(int));
			dtTable.Columns.Add("Master");
			dtTable.Columns.Add("Joins");
			dtTable.Columns.Add("Filter");
			dtTable.Rows.Add("1", 2, "C", "", "");
			// The ERP 2 row is ignored; ERP 1's master, its @LEFT@ and @JOIN@ joins and its filter
			// give the FROM, JOIN and WHERE parts.
			dtTable.Rows.Add("1", 1, "CLI", "@LEFT@ZON@ON@CLI.ZON = ZON.ID@JOIN@PAI@ON@ZON.PAI = PAI.ID", "CLI.ACT = 1");

			Assert.Equal("SELECT CLI.COD, '', 0, CASE CLI.TIPO WHEN 1 THEN 'A' ELSE 'B' END FROM CLI"
						 + " LEFT JOIN ZON ON CLI.ZON = ZON.ID JOIN PAI ON ZON.PAI = PAI.ID WHERE CLI.ACT = 1",
						 cDefinitions.Construct_SELECT_SQL(dtMaps, dtFields, dtTable, 1, "1"));
		}

		[Fact]
		public void BuildsTheSelectOfAnMSTable()
		{
			List<string> sFields, sTypes;
			cDefinitions.pGetTableFieldsList("ART", out sFields, out sTypes);

			Assert.Equal("SELECT ARTCOD, ARTDES FROM  MSART", cDefinitions.Construct_SELECT_SQL(sFields, "ART", false));
			// The true flag adds ARTST3 and ARTTER; the MS prefix goes on the table name only.
			Assert.Equal("SELECT ARTCOD, ARTDES, ARTST3, ARTTER FROM  MSART", cDefinitions.Construct_SELECT_SQL(sFields, "ART", true));
		}

		[Fact]
		public void BuildsTheCreateTableAndItsIndex()
		{
			DataTable dtFields = pFields("CLI").ToTable();

			// The key fields get NOT NULL; TXT maps to VARCHAR, NUM to NUMERIC and MEM to TEXT,
			// with 10 and 2 from pInsertField.
			Assert.Equal("CREATE TABLE MSCLI(CLICOD VARCHAR (10) NOT NULL, CLINOM VARCHAR (10), CLIZON VARCHAR (10) NOT NULL,"
						 + " CLISAL NUMERIC (10, 2), CLIOBS TEXT)", cDefinitions.Construct_CREATE_SQL(dtFields, "CLI"));
			Assert.Equal("CREATE UNIQUE INDEX IDXPK_CLI ON MSCLI(CLICOD, CLIZON)", cDefinitions.Construct_CREATE_INDEX_SQL(dtFields, "CLI"));
			// The flagged CREATE adds the TER columns after the fields; the flagged index adds
			// CLITER to the key.
			Assert.EndsWith("CLIOBS TEXT, TERST3 VARCHAR(1), TERTER INT NOT NULL, TERDSC VARCHAR(1000), TERGRP VARCHAR(100))",
							cDefinitions.Construct_CREATE_SQL(dtFields, "TER", true));
			Assert.Equal("CREATE UNIQUE INDEX IDXPK_CLI ON MSCLI(CLICOD, CLIZON, CLITER)", cDefinitions.Construct_CREATE_INDEX_SQL(dtFields, "CLI", true));
		}

		[Fact]
		public void BuildsInsertTemplates()
		{
			int iKeys;

			// The default template adds CLIVND and CLISYNCR; iKeys returns the key count, 2 for
			// CLI and 1 for ART.
			Assert.Equal("INSERT INTO MSCLI(CLICOD, CLINOM, CLIZON, CLISAL, CLIOBS, CLIVND, CLISYNCR) VALUES ({0})",
						 cDefinitions.Construct_INSERT_SQL(pFields("CLI"), "CLI", out iKeys));
			Assert.Equal(2, iKeys);
			Assert.Equal("INSERT INTO MSART(ARTCOD, ARTDES, ARTST3) VALUES ({0})", cDefinitions.Construct_INSERT_SQL(pFields("ART"), "ART", out iKeys, true));
			Assert.Equal(1, iKeys);
		}

		[Fact]
		public void InsertTemplatesFollowTheTargetDatabase()
		{
			int iKeys;

			// In this form every field takes the X3. prefix and a _0 suffix, the table name
			// changes, and the trailing columns have no prefix.
			Assert.Equal("INSERT INTO X3.MSDEC(X3.ARTCOD_0, X3.ARTDES_0, X3.DECVEND_0, X3.DECSYNCR_0,"
						 + " CREDATTIM_0, UPDDATTIM_0, AUUID_0, CREUSR_0, UPDUSR_0) VALUES ({0})",
						 cDefinitions.Construct_INSERT_SQL(pFields("ART"), "DEC", out iKeys, false, false, true, "X3.", "1"));
			Assert.Equal("INSERT INTO MSART(ARTCOD, ARTDES, ARTVND, ARTSYNCR, ARTTIPO, ARTTERM) VALUES ({0})",
						 cDefinitions.Construct_INSERT_SQL(pFields("ART"), "ART", out iKeys, bIsPHC: true));
			// The extra columns follow the id passed, AGR, while the field names stay ART's.
			Assert.Equal("INSERT INTO MSAGR(ARTCOD, ARTDES, AGRST3, AGRTER) VALUES ({0})",
						 cDefinitions.Construct_INSERT_SQL(pFields("ART"), "AGR", out iKeys, false, true));
		}

		[Fact]
		public void BuildsTheInsertOfARecord()
		{
			DataRowView drvRecord = pNewRecord();
			List<string> sFields, sTypes;
			cDefinitions.pGetTableFieldsList("CLI", out sFields, out sTypes);

			// The flag with 7 adds CLIST3 'N' and CLITER 7; the DataRow overload with false leaves
			// them out even though 7 is passed.
			Assert.Equal("INSERT INTO MSCLI(CLICOD, CLINOM, CLIZON, CLISAL, CLIOBS, CLIST3, CLITER) VALUES ('1', 'O''Neil', '2', 12.5, '', 'N', 7)",
						 cDefinitions.Construct_INSERT_SQL(drvRecord, pFields("CLI").ToTable(), "CLI", true, 7));
			Assert.Equal("INSERT INTO MSCLI(CLICOD, CLINOM, CLIZON, CLISAL, CLIOBS) VALUES ('1', 'O''Neil', '2', 12.5, '')",
						 cDefinitions.Construct_INSERT_SQL(drvRecord.Row, sFields, sTypes, "CLI", false, 7));
		}

		[Fact]
		public void WritesANumberWithADecimalPointUnderADecimalCommaCulture()
		{
			// Saved and restored in finally so the culture change does not reach other tests.
			CultureInfo oCulture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("pt-PT");
			try
			{
				DataRowView drvRecord = pNewRecord();
				drvRecord["CLISAL"] = 1234.5m;
				// pt-PT prints the value with a comma, but the SQL must still get 1234.5.
				Assert.Equal("1234,5", drvRecord["CLISAL"].ToString());
				Assert.Contains("'2', 1234.5, ''", cDefinitions.Construct_INSERT_SQL(drvRecord, pFields("CLI").ToTable(), "CLI", false, 0));
			}
			finally
			{
				CultureInfo.CurrentCulture = oCulture;
			}
		}

		[Fact]
		public void BuildsTheDeleteAndUpdateOfARecordByItsKey()
		{
			DataRowView drvRecord = pNewRecord();
			DataTable dtFields = pFields("CLI").ToTable();
			// An apostrophe in a key value, so the WHERE must double it.
			drvRecord["CLIZON"] = "D'2";

			Assert.Equal("DELETE FROM MSCLI WHERE CLICOD = '1' AND CLIZON = 'D''2'",
						 cDefinitions.Construct_DELETE_SQL(drvRecord, dtFields, "CLI", false, 0));
			Assert.Equal("DELETE FROM MSCLI WHERE CLICOD = '1' AND CLIZON = 'D''2' AND CLITER = 7",
						 cDefinitions.Construct_DELETE_SQL(drvRecord, dtFields, "CLI", true, 7));
			// SET lists only the non-key fields; the keys go into the WHERE.
			Assert.Equal("UPDATE MSCLI SET CLINOM = 'O''Neil', CLISAL = 12.5, CLIOBS = '' WHERE CLICOD = '1' AND CLIZON = 'D''2'",
						 cDefinitions.Construct_UPDATE_SQL(drvRecord, dtFields, "CLI", false, 0));
		}
	}
}
