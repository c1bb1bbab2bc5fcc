/*
 * Holds definition data for one version, loaded from a SQLite definitions database into shared
 * static DataTables, and builds SQL text from those field definitions. The load methods clear a
 * table and refill it by query. The version-scoped ones filter on the VSVersion value of the given
 * version row. dtFieldsDefs and dtVersionTables must be loaded before the lookup, field-editing
 * and SQL-building methods that read them. Field edits change dtFieldsDefs rows in memory. The
 * Construct_ methods only return SQL strings for a target table named "MS" plus the table id,
 * adding extra columns when their flags are set.
 */
namespace MSSDefinitions
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using MSSDUtils;
	using SQLiteUtils;

	public class cDefinitions
	{
		/// <summary>
		/// These tables are shared by every caller in the process. Each is passed by ref to
		/// ExecuteQuery in its matching load method, so a load replaces what every reader of the
		/// field sees.
		/// </summary>
		public static DataTable dtMSSVersions = new DataTable();
		public static DataTable dtERPs = new DataTable();
		public static DataTable dtVersionTables = new DataTable();
		public static DataTable dtFieldsDefs = new DataTable();
		public static DataTable dtTableDefinitions = new DataTable();
		public static DataTable dtFieldMaps = new DataTable();

		#region MSS Versions

		/// <summary>
		/// Columns are cleared as well as rows so the schema is rebuilt from the query result
		/// instead of being merged with the previous one. Rows come back ordered by VSCreationDate.
		/// </summary>
		public static void pLoadMSSVersions(cSQLiteDatabase Def_Database)
		{
			if(dtMSSVersions != null)
			{
				dtMSSVersions.Rows.Clear();
				dtMSSVersions.Columns.Clear();
			}
			Def_Database.ExecuteQuery("SELECT * FROM Versions ORDER BY VSCreationDate", ref dtMSSVersions);
		}

		#endregion

		#region ERPS

		public static void pLoadERPs(cSQLiteDatabase Def_Database)
		{
			if(dtERPs != null)
			{
				dtERPs.Rows.Clear();
				dtERPs.Columns.Clear();
			}
			Def_Database.ExecuteQuery("SELECT * FROM ERPs ORDER BY ERPIdx", ref dtERPs);
		}

		#endregion

		#region Tables

		public static void pLoadVersionTables(cSQLiteDatabase Def_Database, DataRow drVersion)
		{
			if (dtVersionTables != null)
			{
				dtVersionTables.Rows.Clear();
				dtVersionTables.Columns.Clear();
			}
			// The version filter uses the VSVersion value of drVersion, quoted through
			// sysQuotedStr.
			Def_Database.ExecuteQuery("SELECT * FROM VersionTables WHERE VTVersion = " + drVersion["VSVersion"].ToString().sysQuotedStr()
									  + " ORDER BY VTId", ref dtVersionTables);
		}

		/// <summary>
		/// Finds the loaded table row by VTID and returns one description column: 1 gives PT, 2 ES,
		/// 3 EN, 4 FR, and any other code falls back to PT. Select(...)[0] throws
		/// IndexOutOfRangeException when no row has that id.
		/// </summary>
		public static string pGetTableDesc(string sTableID, int iLanguage)
		{
			DataRow dTable = dtVersionTables.Select("VTID = " + sTableID.sysQuotedStr())[0];

			switch (iLanguage)
			{
				case 1:
					return dTable["VTDescPT"].ToString();
				case 2:
					return dTable["VTDescES"].ToString();
				case 3:
					return dTable["VTDescEN"].ToString();
				case 4:
					return dTable["VTDescFR"].ToString();
				default:
					return dTable["VTDescPT"].ToString();
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Rows come back ordered by FDTableID and then FDIdx, so each table's fields are grouped
		/// and in index order.
		/// </summary>
		public static void pLoadFieldsDefs(cSQLiteDatabase Def_Database, DataRow drVersion)
		{
			if (dtFieldsDefs != null)
			{
				dtFieldsDefs.Rows.Clear();
				// Reset drops the columns and also the indexes of the views made over this table
				// (pGetFieldDef and the others), which would otherwise still point at the removed
				// columns when the new rows load.
				dtFieldsDefs.Reset();
			}

			Def_Database.ExecuteQuery("SELECT * "
								  + "FROM FieldDefs "
								  + "WHERE FDVersion = " + drVersion["VSVersion"].ToString().sysQuotedStr()
								  + " ORDER BY FDTableID, FDIdx", ref dtFieldsDefs);
		}

		/// <summary>
		/// Builds a new field row for the given version and table with the next free index,
		/// FDIsPrimaryKey 0 and empty strings elsewhere. The row is added to dtFieldsDefs only when
		/// no error occurred. Any exception, including one raised from the index lookup's message,
		/// returns false with sMsg wrapped, e.g. "x" becomes "Error adding field (x)".
		/// </summary>
		public static bool pAddNewField(DataRow drVersion, DataRow drTable, out string sMsg)
		{
			sMsg = "";
			DataRow drNewField;

			try
			{
				drNewField = dtFieldsDefs.NewRow();

				drNewField["FDVersion"] = drVersion["VSVersion"].ToString();
				drNewField["FDTableID"] = drTable["VTID"].ToString();
				// Passes true so the index is derived from the existing rows of this version and
				// table.
				drNewField["FDIdx"] = pGetNextFieldIndex(drVersion, drTable, true, out sMsg);
				drNewField["FDIsPrimaryKey"] = 0;
				drNewField["FDName"] = "";
				drNewField["FDPossibleValues"] = "";
				drNewField["FDType"] = "";
				drNewField["FDDescPT"] = "";
				drNewField["FDDescEN"] = "";
				drNewField["FDDescES"] = "";
				drNewField["FDDescFR"] = "";
				drNewField["FDHintPT"] = "";
				drNewField["FDHintEN"] = "";
				drNewField["FDHintES"] = "";
				drNewField["FDHintFR"] = "";

				// pGetNextFieldIndex reports failure only through sMsg, so throwing here sends it
				// through the catch and keeps the half-built row out of the table.
				if (sMsg != "")
					throw new Exception(sMsg);

				dtFieldsDefs.Rows.Add(drNewField);
				return true;
			}
			catch (Exception ex)
			{
				sMsg = string.Format("Error adding field ({0})", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// With bFromTable set, views the current rows of this version and table sorted by FDIdx
		/// and returns the last index plus one. For example, indexes 1, 2 and 5 give 6, and no rows
		/// give 1. With bFromTable false, or when an exception is caught, it returns 0, and the
		/// catch also puts the exception text in sMsg.
		/// </summary>
		private static int pGetNextFieldIndex(DataRow drVersion, DataRow drTable, bool bFromTable, out string sMsg)
		{
			int iRetFieldIndex = 0;
			try
			{
				sMsg = "";
				if (bFromTable)
				{
					DataView dvFieldsForTable = new DataView(dtFieldsDefs, 
						"FDVersion = " + drVersion["VSVersion"].ToString().sysQuotedStr() +
						" AND FDTableID = " + drTable["VTID"].ToString().sysQuotedStr(),
						"FDIdx", DataViewRowState.CurrentRows);

					if (dvFieldsForTable.Count > 0)
						iRetFieldIndex = dvFieldsForTable[dvFieldsForTable.Count - 1]["FDIdx"].ToString().sysStringToInt() + 1;
					else
						iRetFieldIndex = 1;
				}

				return iRetFieldIndex;
			}
			catch (Exception ex)
			{
				sMsg = ex.Message;
				return iRetFieldIndex;
			}
		}

		/// <summary>
		/// Rows.Remove takes the row out of the collection entirely instead of marking it Deleted,
		/// so it does not appear among the table's pending changes.
		/// </summary>
		public static void pDeleteField(DataRow drFieldToDelete)
		{
			dtFieldsDefs.Rows.Remove(drFieldToDelete);
		}

		/// <summary>
		/// Exchanges FDIdx with the field one position earlier in the same table. For example,
		/// fields at 3 and 2 become 2 and 3. A field already at index 1 is left unchanged. The
		/// neighbour is looked up by table id and index only.
		/// </summary>
		public static void pSwapFieldWithPrior(string sTableId, DataRow drFieldToSwap)
		{
			if (drFieldToSwap["FDIdx"].ToString() == "1")
				return;

			var drFirst = pGetFieldDef(sTableId, int.Parse(drFieldToSwap["FDIdx"].ToString()) - 1);

			var sIndex = drFieldToSwap["FDIdx"].ToString();

			drFieldToSwap["FDIdx"] = drFirst["FDIdx"].ToString();
			drFirst["FDIdx"] = sIndex;
		}

		/// <summary>
		/// Exchanges FDIdx with the field one position later in the same table. It returns early
		/// when FDIdx equals the count of all rows in dtFieldsDefs, or when no row in that table
		/// has the next index.
		/// </summary>
		public static void pSwapFieldWithNext(string sTableId, DataRow drFieldToSwap)
		{
			if (drFieldToSwap["FDIdx"].ToString() == dtFieldsDefs.Rows.Count.ToString())
				return;

			var drFirst = pGetFieldDef(sTableId, int.Parse(drFieldToSwap["FDIdx"].ToString()) + 1);

			if (drFirst == null)
				return;

			var sIndex = drFieldToSwap["FDIdx"].ToString();

			drFieldToSwap["FDIdx"] = drFirst["FDIdx"].ToString();
			drFirst["FDIdx"] = sIndex;
		}

		/// <summary>
		/// Renumbers fields from 1 in the view's iteration order, closing gaps; a view holding 2, 5
		/// and 6 gets 1, 2 and 3.
		/// </summary>
		public static void pReOrderFields(DataView dvFields)
		{
			int i = 1;
			foreach (DataRowView oField in dvFields)
			{
				oField["FDIdx"] = i;
				i++;
			}
		}

		/// <summary>
		/// Searches every loaded table's fields by FDName and returns the first match, or null when
		/// there is none.
		/// </summary>
		public static DataRow pGetFieldDef(string sField)
		{
			DataView dvFields = new DataView(dtFieldsDefs, "FDName = " + sField.sysQuotedStr(), "", DataViewRowState.CurrentRows);
			if (dvFields.Count > 0)
				return dvFields[0].Row;
			return null;
		}

		/// <summary>
		/// Matches on table id and exact FDIdx, and returns the first row or null.
		/// </summary>
		public static DataRow pGetFieldDef(string sTableId, int iFieldIndex)
		{
			DataView dvFields = new DataView(dtFieldsDefs, "FDTableId = " + sTableId.sysQuotedStr() + " AND FDIdx = " + iFieldIndex.ToString(), "", DataViewRowState.CurrentRows);
			if (dvFields.Count > 0)
				return dvFields[0].Row;
			return null;
		}


		/// <summary>
		/// Builds an empty DataTable with one column per field row in view order: Decimal for type
		/// NUM, String otherwise. The caption comes from codes "14" PT, "3" EN, "5" FR and "7" ES;
		/// any other code leaves the default caption. A first pass counts key fields to size the
		/// key array and a second pass fills it. With bBackDB, the TER column is added as the last
		/// key member; for example, two key fields give a three-column key.
		/// </summary>
		public static DataTable pCreateTableStructure(DataView dvFields, string sTableId, string sLanguage, bool bBackDB = false)
		{
			DataTable dtRecord = new DataTable(sTableId);
			int i = 0;
			int iIndex;
			int FIELD_INDEX = 3;
			int TYPE_INDEX = 6;
			DataColumn[] keyFields;

			foreach (DataRowView drvField in dvFields)
			{
				DataColumn oColumn = new DataColumn();
				// The name is read by ordinal 3 and the type by ordinal 6, so the field rows must
				// keep those column positions.
				oColumn.ColumnName = drvField[FIELD_INDEX].ToString();
				oColumn.AllowDBNull = true;
				switch (sLanguage)
				{
					case "14":
						oColumn.Caption = drvField["FDDescPT"].ToString();
						break;
					case "3":
						oColumn.Caption = drvField["FDDescEN"].ToString();
						break;
					case "5":
						oColumn.Caption = drvField["FDDescFR"].ToString();
						break;
					case "7":
						oColumn.Caption = drvField["FDDescES"].ToString();
						break;
				}
				switch (drvField[TYPE_INDEX].ToString())
				{
					case "NUM":
						oColumn.DataType = System.Type.GetType("System.Decimal");
						break;
					default:
						oColumn.DataType = System.Type.GetType("System.String");
						break;
				}
				if (drvField["FDIsPrimaryKey"].ToString() == "1")
					i++;

				dtRecord.Columns.Add(oColumn);
			}

			if (bBackDB)
			{
				// Reserves a key slot for the TER column added just below.
				i++;
				dtRecord.Columns.Add(sTableId + "ST3");
				dtRecord.Columns.Add(sTableId + "TER", System.Type.GetType("System.Int32"));

				if (sTableId == "TER")
				{
					dtRecord.Columns.Add(sTableId + "DSC");
					dtRecord.Columns.Add(sTableId + "GRP");
				}
			}

			// i is reused here as the fill position after having served as the count.
			keyFields = new DataColumn[i];
			i = 0;

			foreach(DataRowView drvField in dvFields)
			{
				iIndex = dtRecord.Columns.IndexOf(drvField[FIELD_INDEX].ToString());

				if (drvField["FDIsPrimaryKey"].ToString() == "1")
				{
					keyFields[i] = dtRecord.Columns[iIndex];
					i++;
				}

			}
			if (bBackDB)
			{
				iIndex = dtRecord.Columns.IndexOf(sTableId + "TER");
				keyFields[i] = dtRecord.Columns[iIndex];
			}

			// Assigning PrimaryKey makes the key columns non-nullable and unique. The loop below
			// then runs over every column, key columns included.
			dtRecord.PrimaryKey = keyFields;

			foreach (DataColumn dc in dtRecord.Columns)
				dc.AllowDBNull = true;

			return dtRecord;
		}

		/// <summary>
		/// Returns names from ordinal 3 and types from ordinal 6 as two parallel lists in FDIdx
		/// order, so equal positions pair a field with its type. The list-based
		/// Construct_INSERT_SQL relies on this.
		/// </summary>
		public static void pGetTableFieldsList(string sTableId, out List<string> sFields, out List<string> sTypes)
		{
			DataView dv = new DataView(dtFieldsDefs, "FDTableID = '" + sTableId + "'", "FDIdx", DataViewRowState.CurrentRows);

			sFields = new List<string>();
			sTypes = new List<string>();

			foreach (DataRowView drv in dv)
			{
				sFields.Add(drv[3].ToString());
				sTypes.Add(drv[6].ToString());
			}
		}

		/// <summary>
		/// Joins the field names with bare commas, e.g. "A,B,C", and returns an empty string when
		/// the table has no fields.
		/// </summary>
		public static string pGetTableFieldsListQuery(string sTableId)
		{
			DataView dv = new DataView(dtFieldsDefs, "FDTableID = '" + sTableId + "'", "FDIdx", DataViewRowState.CurrentRows);
			string sRet = "";

			foreach (DataRowView drv in dv)
			{
				if (sRet != "")
					sRet += ",";
				sRet += drv[3].ToString();
			}

			return sRet;
		}

		/// <summary>
		/// Uses the same language codes as pCreateTableStructure, but unknown codes fall back to
		/// the PT description instead of leaving it unset.
		/// </summary>
		public static string pGetFieldDesc(DataRow dField, string sLanguage)
		{
			switch (sLanguage)
			{
				case "3":
					return dField["FDDescEN"].ToString();
				case "5":
					return dField["FDDescFR"].ToString();
				case "7":
					return dField["FDDescES"].ToString();
				case "14":
					return dField["FDDescPT"].ToString();
				default:
					return dField["FDDescPT"].ToString();

			}
		}

		#endregion


		#region Definitions

		public static void pLoadTablesDefinitions(cSQLiteDatabase Def_Database, DataRow drVersion)
		{
			if(dtTableDefinitions != null)
			{
				dtTableDefinitions.Rows.Clear();
				dtTableDefinitions.Columns.Clear();
			}

			// Ordered by table, then ERP, then NSQL, so all SQL variants for one table and ERP are
			// adjacent.
			Def_Database.ExecuteQuery("SELECT * "
					          + "FROM TableDefs "
				              + "WHERE TDVersion = " + drVersion["VSVersion"].ToString().sysQuotedStr()
						      + " ORDER BY TDTableID, TDERP, TDNSQL", ref dtTableDefinitions);
		}

		/// <summary>
		/// Counts matching rows straight in the database rather than in dtTableDefinitions, so it
		/// reflects stored rows only. ERPIdx is placed unquoted as a number.
		/// </summary>
		public static int pGetNSQLs(cSQLiteDatabase Def_Database, DataRow drVersion, DataRow drTable, DataRow drERP)
		{
			DataTable dtCount = new DataTable();
			Def_Database.ExecuteQuery("SELECT Count(*) "
							          + "FROM TableDefs "
						              + "WHERE TDVersion = " + drVersion["VSVersion"].ToString().sysQuotedStr()
								      + " AND TDTableID = " + drTable["VTID"].ToString().sysQuotedStr()
								      + " AND TDERP = " + drERP["ERPIdx"].ToString(), ref dtCount);
			int iNSQLs = dtCount.Rows[0][0].ToString().sysStringToInt();
			return iNSQLs;
		}

		#endregion

		#region FieldMaps

		public static void pLoadFieldMaps(cSQLiteDatabase Def_Database, DataRow drVersion)
		{
			if(dtFieldMaps != null)
			{
				dtFieldMaps.Rows.Clear();
				dtFieldMaps.Columns.Clear();
			}

			Def_Database.ExecuteQuery("SELECT * "
						      + "FROM FieldMaps "
						      + "WHERE FMVersion = " + drVersion["VSVersion"].ToString().sysQuotedStr()
						      + " ORDER BY FMTableID, FMFldIdx, FMERP, FMNSQL", ref dtFieldMaps);

			// Marks every loaded row Unchanged so that later edits are the only pending changes.
			dtFieldMaps.AcceptChanges();
		}

		#endregion

		#region SQL Construction

		/// <summary>
		/// Builds a SELECT for one ERP and SQL number. Each dtFields row, in table order, takes its
		/// expression from the map row with the same NSQL, ERP and Field name. FROM comes from the
		/// Master value of the table-info row, followed by decoded joins and an optional WHERE from
		/// Filter. Every field needs a map row and there must be an info row, since [0] throws
		/// otherwise. No aliases are added.
		/// </summary>
		public static string Construct_SELECT_SQL(DataTable dtMaps, DataTable dtFields, DataTable dtTable, Int32 iERP, string sSQL)
		{
			string sSelect = "";
			string sDefValue = "";
			string sFields = "";
			string sJoins = "";
			string sJoin = "";

			DataRow[] drsSelFields = dtMaps.Select("NSQL = '" + sSQL + "' AND ERP = " + iERP.ToString());
			DataRow[] drsInfoSel = dtTable.Select("NSQL = '" + sSQL + "' AND ERP = " + iERP.ToString());

			foreach (DataRow dr in dtFields.Rows)
			{
				if (sFields != "")
				{
					sFields += ", ";
				}

				drsSelFields = dtMaps.Select("NSQL = '" + sSQL + "' AND ERP = " + iERP.ToString() + " AND Field = '" + dr["Name"].ToString() + "'");

				sDefValue = drsSelFields[0]["DefValue"].ToString();

				// Test if the sDefValue is empty
				if (sDefValue != "")
				{
					// Test if there is No %DEFAULT% or %OPTIONS%
					if ((sDefValue.IndexOf("%DEFAULT%") < 0) && (sDefValue.IndexOf("%OPTIONS%") < 0))
					{
						sFields += sDefValue;
					}
					else
					{
						// Cut until the first point
						sDefValue = sDefValue.Substring((sDefValue.IndexOf(".") + 1));

						// Subst "Case" para " CASE "
						sDefValue = sDefValue.Replace("@CASE@", "CASE ");

						// Subst "WHEN" para " WHEN "
						sDefValue = sDefValue.Replace("@WHEN@", " WHEN ");
						// Markers written with a space before the closing @ are handled too.
						sDefValue = sDefValue.Replace("@WHEN @", " WHEN ");

						// Subst "THEN" para " THEN "
						sDefValue = sDefValue.Replace("@THEN@", " THEN ");
						sDefValue = sDefValue.Replace("@THEN @", " THEN ");

						// Subst "ELSE" para " ELSE "
						sDefValue = sDefValue.Replace("@ELSE@", " ELSE ");
						sDefValue = sDefValue.Replace("@ELSE @", " ELSE ");
						sDefValue = sDefValue.Replace("@END@", " END");
						sFields += sDefValue;
					}
				}
				else
				{
					// Valida o tipo do campo
					if ("NUM" == (dr["Type"].ToString()))
					{
						// An empty default becomes 0 for NUM fields and an empty string literal
						// otherwise, so each field still has one select item.
						sDefValue = "0";
					}
					else
					{
						sDefValue = "''";
					}

					sFields += sDefValue;
				}
			}
			// Montar a string SQL
			sSelect = "SELECT " + sFields + " FROM " + drsInfoSel[0]["Master"].ToString();

			// Adicionar os Joins //
			if (drsInfoSel[0]["Joins"].ToString() != "")
			{
				sJoins = drsInfoSel[0]["Joins"].ToString();
				// sJoins is passed by ref, so the call can advance through it. The loop ends when
				// sysGetJoin returns an empty string.
				sJoin = cUtils.sysGetJoin(ref sJoins);

				while (sJoin != "")
				{
					// The keywords are padded with spaces so that appended segments stay separated
					// from the previous text.
					sJoin = sJoin.Replace("@LEFT@", " LEFT JOIN ");
					sJoin = sJoin.Replace("@RIGHT@", " RIGHT JOIN ");
					sJoin = sJoin.Replace("@JOIN@", " JOIN ");
					sJoin = sJoin.Replace("@ON@", " ON ");
					sSelect += sJoin;
					sJoin = cUtils.sysGetJoin(ref sJoins);
				}
			}

			// A Clausula WHERE
			if (drsInfoSel[0]["Filter"].ToString() != "")
			{
				sSelect = sSelect + " WHERE " + drsInfoSel[0]["Filter"].ToString();
			}

			return sSelect;
		}

		/// <summary>
		/// Comma-joins the given names; with bIsBO, ST3 and TER columns are appended. For example,
		/// A and B for XYZ with bIsBO give "SELECT A, B, XYZST3, XYZTER FROM  MSXYZ".
		/// </summary>
		public static string Construct_SELECT_SQL(List<string> sFields, string sTableId, bool bIsBO)
		{
			string sSelect;
			string sFlds = "";

			foreach (string fld in sFields)
			{
				if (sFlds != "")
					sFlds += ", ";
				sFlds += fld;
			}

			if (bIsBO)
				sFlds = sFlds + ", " + sTableId + "ST3, " + sTableId + "TER";

			sSelect = "SELECT " + sFlds + " FROM  MS" + sTableId;

			return sSelect;
		}

		/// <summary>
		/// Writes one column definition per field row: NUM becomes NUMERIC (FDLen, FDDecimals), MEM
		/// becomes TEXT, and anything else VARCHAR (FDLen). Key fields get NOT NULL. For example,
		/// key QTY NUM 10/2 gives "QTY NUMERIC (10, 2) NOT NULL". No PRIMARY KEY clause is written;
		/// uniqueness comes from Construct_CREATE_INDEX_SQL.
		/// </summary>
		public static string Construct_CREATE_SQL(DataTable dtFields, string sTableID, bool bBackDB = false)
		{
			string sSQL = "";
			int TYPE_INDEX = 6;
			int FIELD_INDEX = 3;

			string sFieldType = "";

			foreach (DataRow drField in dtFields.Rows)
			{
				if (sSQL != "")
					sSQL += ", ";

				sFieldType = drField[TYPE_INDEX].ToString();

				sSQL += drField[FIELD_INDEX].ToString();
				if (sFieldType == "NUM")
					sSQL += " NUMERIC (" + drField["FDLen"].ToString() + ", " + drField["FDDecimals"].ToString() + ")";
				else if(sFieldType == "MEM")
					sSQL += " TEXT";
				else
					sSQL += " VARCHAR (" + drField["FDLen"].ToString() + ")";

				if (drField["FDIsPrimaryKey"].ToString() == "1")
					sSQL += " NOT NULL";
			}

			// Mirrors the extra columns that pCreateTableStructure adds for bBackDB, including DSC
			// and GRP for table TER.
			if (bBackDB)
			{
				sSQL += ", " + sTableID + "ST3 VARCHAR(1)";
				sSQL += ", " + sTableID + "TER INT NOT NULL";
				if (sTableID == "TER")
				{
					sSQL += ", " + sTableID + "DSC VARCHAR(1000)";
					sSQL += ", " + sTableID + "GRP VARCHAR(100)";
				}
			}

			sSQL = "CREATE TABLE MS" + sTableID + "(" + sSQL + ")";

			return sSQL;
		}

		/// <summary>
		/// Builds a unique index over the key fields in row order, plus TER when bBackDB is set.
		/// For example, keys A and B give "CREATE UNIQUE INDEX IDXPK_XYZ ON MSXYZ(A, B)".
		/// </summary>
		public static string Construct_CREATE_INDEX_SQL(DataTable dtFields, string sTableID, bool bBackDB = false)
		{
			string sSQL = "";
			int FIELD_INDEX = 3;

			foreach (DataRow drField in dtFields.Rows)
			{
				if (drField["FDIsPrimaryKey"].ToString() == "1")
				{
					if (sSQL != "")
						sSQL += ", ";
					sSQL += drField[FIELD_INDEX].ToString();
				}
			}

			if(bBackDB)
				sSQL += ", " + sTableID + "TER";

			sSQL = "CREATE UNIQUE INDEX IDXPK_" + sTableID + " ON MS" + sTableID + "(" + sSQL + ")";

			return sSQL;
		}

		/// <summary>
		/// Returns a column list with a "{0}" placeholder for the values, to be filled by
		/// string.Format, and counts key fields into iFieldsIndex. With bIsX3, each name and the
		/// table name get sX3Prefix, and the field names also get "_0", so prefix P and field A
		/// give "PA_0". The PHC, BO and the "1" string flag append their own fixed columns without
		/// the prefix.
		/// </summary>
		public static string Construct_INSERT_SQL(DataView dvFields, string sTableId, out int iFieldsIndex, bool bIsPHC = false,
												  bool bIsBO = false, bool bIsX3 = false, string sX3Prefix = "",
												  string bInsertTTIMFildsX3 = "")
		{
			string sSQL = "";
			string sValues = "";
			iFieldsIndex = 0;

			int FIELD_INDEX = 3;

			foreach(DataRowView drv in dvFields)
			{
				if (drv["FDIsPrimaryKey"].ToString() == "1")
					iFieldsIndex++;

				if (sValues != "")
					sValues += ", ";
				if (bIsX3)
					sValues += sX3Prefix;
				sValues += drv[FIELD_INDEX].ToString();
				if (bIsX3)
					sValues += "_0";
			}

			// This if has no braces, so the else below binds to the inner table-id test. When
			// bIsBO is set, neither the VEND nor the VND pair is added.
			if (!bIsBO)
				if (sTableId == "DEC" || sTableId == "AGR")
				{
					sValues += ", ";
					if (bIsX3)
						sValues += sX3Prefix;
					sValues += sTableId + "VEND";
					if (bIsX3)
						sValues += "_0";
					sValues += ", ";
					if (bIsX3)
						sValues += sX3Prefix;
					sValues += sTableId + "SYNCR";
					if (bIsX3)
						sValues += "_0";
				}
				else
				{
					sValues += ", ";
					if (bIsX3)
						sValues += sX3Prefix;
					sValues += sTableId + "VND";
					if (bIsX3)
						sValues += "_0";
					sValues += ", ";
					if (bIsX3)
						sValues += sX3Prefix;
					sValues += sTableId + "SYNCR";
					if (bIsX3)
						sValues += "_0";
				}

			if (bIsPHC)
				sValues += ", " + sTableId + "TIPO, " + sTableId + "TERM";

			if (bIsBO)
				sValues += ", " + sTableId + "ST3, " + sTableId + "TER";

			if(bInsertTTIMFildsX3 == "1")
				sValues += ", CREDATTIM_0, UPDDATTIM_0, AUUID_0, CREUSR_0, UPDUSR_0";

			sSQL = "INSERT INTO ";
			if (bIsX3)
				sSQL += sX3Prefix;
			sSQL += "MS" + sTableId + "(" + sValues + ") VALUES ({0})";

			return sSQL;
		}

		/// <summary>
		/// Simpler template with the same "{0}" placeholder and key count; bToPC appends only the
		/// ST3 column.
		/// </summary>
		public static string Construct_INSERT_SQL(DataView dvFields, string sTableId, out int iFieldsIndex, bool bToPC)
		{
			string sSQL = "";
			string sValues = "";
			iFieldsIndex = 0;

			int FIELD_INDEX = 3;

			foreach(DataRowView drv in dvFields)
			{
				if (drv["FDIsPrimaryKey"].ToString() == "1")
					iFieldsIndex++;

				if (sValues != "")
					sValues += ", ";

				sValues += drv[FIELD_INDEX].ToString();
			}

			if (bToPC)
				sValues += ", " + sTableId + "ST3";

			sSQL = "INSERT INTO ";
			sSQL += "MS" + sTableId + "(" + sValues + ") VALUES ({0})";

			return sSQL;
		}

		/// <summary>
		/// Writes literal values from drvToInsert, read by field name. NUM values pass through
		/// sysStringToDecimalAsString; other values have single quotes doubled before quoting, so
		/// O'Neil becomes 'O''Neil'. bIsBO appends ST3 'N' and TER set to iTer.
		/// </summary>
		public static string Construct_INSERT_SQL(DataRowView drvToInsert, DataTable dtFields, string sTableId,
												  bool bIsBO, int iTer, bool bInsertTTIMFildsX3 = false)
		{
			string sInsHeaders = "";
			string sInsValues = "";
			string sInsertSQL;
			int TYPE_INDEX = 6;
			int FIELD_INDEX = 3;
			string sField = "";

			foreach (DataRow drField in dtFields.Rows)
			{
				if (sInsHeaders != "")
					sInsHeaders += ", ";

				sField = drField[FIELD_INDEX].ToString();

				sInsHeaders += sField;

				if (sInsValues != "")
					sInsValues += ", ";

				if (drField[TYPE_INDEX].ToString() == "NUM")
					sInsValues += drvToInsert[sField].ToString().sysStringToDecimalAsString();
				else
					sInsValues += drvToInsert[sField].ToString().Replace("'", "''").sysQuotedStr();
			}

			if (bIsBO)
			{
				sInsHeaders = sInsHeaders + ", " + sTableId + "ST3, " + sTableId + "TER";
				sInsValues = sInsValues + ", 'N', " + iTer.ToString();
			}

			sInsertSQL = "INSERT INTO MS" + sTableId + "(" + sInsHeaders + ") VALUES (" + sInsValues + ")";

			return sInsertSQL;
		}

		/// <summary>
		/// Same output as the overload above, but field names and types come from parallel lists,
		/// so sTypes[i] must describe sFields[i] and sTypes must be at least as long as sFields.
		/// </summary>
		public static string Construct_INSERT_SQL(DataRow drvToInsert, List<string> sFields, List<string> sTypes, string sTableId,
												  bool bIsBO, int iTer, bool bInsertTTIMFildsX3 = false)
		{
			string sInsValues = "";
			string sInsertSQL;
			string sInsHeaders = "";

			int i = 0;

			foreach(string field in sFields)
			{
				if (sInsHeaders != "")
					sInsHeaders += ", ";

				sInsHeaders += field;

				if (sInsValues != "")
					sInsValues += ", ";

				if (sTypes[i] == "NUM")
					sInsValues += drvToInsert[field].ToString().sysStringToDecimalAsString();
				else
					sInsValues += drvToInsert[field].ToString().Replace("'", "''").sysQuotedStr();
				i++;
			}

			if (bIsBO)
			{
				sInsHeaders = sInsHeaders + ", " + sTableId + "ST3, " + sTableId + "TER";
				sInsValues = sInsValues  + ", 'N', " + iTer.ToString();
			}

			sInsertSQL = "INSERT INTO MS" + sTableId + "(" + sInsHeaders + ") VALUES (" + sInsValues + ")";

			return sInsertSQL;
		}

		/// <summary>
		/// The WHERE clause uses key fields only, joined by AND, with values formatted as in the
		/// inserts; bIsBO adds the TER match. For example, text key K with value x gives "DELETE
		/// FROM MSXYZ WHERE K = 'x'".
		/// </summary>
		public static string Construct_DELETE_SQL(DataRowView dRowToDelete, DataTable dtFields, string sTableId, bool bIsBO, int iTer)
		{
			string sDeleteSQL = "";
			int TYPE_INDEX = 6;
			int FIELD_INDEX = 3;
			string sField = "";

			foreach (DataRow drField in dtFields.Rows)
			{
				if (drField["FDIsPrimaryKey"].ToString() == "1")
				{
					sField = drField[FIELD_INDEX].ToString();
					if (sDeleteSQL != "")
						sDeleteSQL += " AND ";

					if (drField[TYPE_INDEX].ToString() == "NUM")
						sDeleteSQL = sDeleteSQL + sField + " = " + dRowToDelete[sField].ToString().sysStringToDecimalAsString();
					else
						sDeleteSQL = sDeleteSQL + sField + " = " + dRowToDelete[sField].ToString().Replace("'", "''").sysQuotedStr();
				}
			}

			if (bIsBO)
				sDeleteSQL = sDeleteSQL + " AND " + sTableId + "TER = " + iTer.ToString();

			sDeleteSQL = "DELETE FROM MS" + sTableId + " WHERE " + sDeleteSQL;

			return sDeleteSQL;
		}

		/// <summary>
		/// Key fields go into WHERE and all other fields into SET, with the same value formatting.
		/// For example, key K = a and field N = b give "UPDATE MSXYZ SET N = 'b' WHERE K = 'a'".
		/// </summary>
		public static string Construct_UPDATE_SQL(DataRowView dRowToUpdate, DataTable dtFields, string sTableId, bool bIsBO, int iTer)
		{
			string sWhereSQL = "";
			string sValuesSQL = "";
			string sUpdateSQL;
			int TYPE_INDEX = 6;
			int FIELD_INDEX = 3;
			string sField = "";

			foreach (DataRow drField in dtFields.Rows)
			{
				sField = drField[FIELD_INDEX].ToString();

				if (drField["FDIsPrimaryKey"].ToString() == "1")
				{
					if (sWhereSQL != "")
						sWhereSQL += " AND ";

					if (drField[TYPE_INDEX].ToString() == "NUM")
						sWhereSQL = sWhereSQL + sField + " = " + dRowToUpdate[sField].ToString().sysStringToDecimalAsString();
					else
						sWhereSQL = sWhereSQL + sField + " = " + dRowToUpdate[sField].ToString().Replace("'", "''").sysQuotedStr();
				}
				else
				{
					if (sValuesSQL != "")
						sValuesSQL += ", ";

					if (drField[TYPE_INDEX].ToString() == "NUM")
						sValuesSQL = sValuesSQL + sField + " = " + dRowToUpdate[sField].ToString().sysStringToDecimalAsString();
					else
						sValuesSQL = sValuesSQL + sField + " = " + dRowToUpdate[sField].ToString().Replace("'", "''").sysQuotedStr();
				}
			}

			if (bIsBO)
				sWhereSQL = sWhereSQL + " AND " + sTableId + "TER = " + iTer.ToString();

			sUpdateSQL = "UPDATE MS" + sTableId + " SET " + sValuesSQL + " WHERE " + sWhereSQL;

			return sUpdateSQL;
		}

		#endregion

	}


}
