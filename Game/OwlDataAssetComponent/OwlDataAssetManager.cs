using System;
using System.Collections.Generic;
using UnityEngine;

namespace OwlDataAssetComponent
{
	/// <summary>
	/// The data tables: tab-separated text, a header row of column names, one row per line; an
	/// empty cell reads as "null". A table is read from the built-in copy (Resources/Database) on
	/// first use, until UpdateDB replaces it from the downloaded database bundle. Rows keep the
	/// order of the text; rows are found by their "id" column.
	/// </summary>
	public class OwlDataAssetManager
	{
		static OwlDataAssetManager instance;
		public static OwlDataAssetManager Instance
		{
			get
			{
				if (instance == null) instance = new OwlDataAssetManager();
				return instance;
			}
		}

		readonly Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();

		/// <summary>
		/// Reads the table named table from the bundle, replacing what was held.
		/// </summary>
		public void UpdateDB(AssetBundle bundle, string table)
		{
			tables[table] = Parse(((TextAsset)bundle.Load(table, typeof(TextAsset))).text);
		}

		static List<Dictionary<string, string>> Parse(string text)
		{
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			string[] lines = text.TrimStart('\uFEFF').Replace("\r", "").Split('\n');
			string[] header = lines[0].Split('\t');
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length == 0) continue;
				string[] cells = lines[i].Split('\t');
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int c = 0; c < header.Length; c++)
				{
					row[header[c]] = c < cells.Length && cells[c].Length > 0 ? cells[c] : "null";
				}
				rows.Add(row);
			}
			return rows;
		}

		List<Dictionary<string, string>> Table(string table)
		{
			List<Dictionary<string, string>> rows;
			if (!tables.TryGetValue(table, out rows))
			{
				TextAsset asset = Resources.Load("Database/" + table) as TextAsset;
				rows = asset == null ? new List<Dictionary<string, string>>() : Parse(asset.text);
				tables[table] = rows;
			}
			return rows;
		}

		Dictionary<string, string> Row(string table, string id)
		{
			return Table(table).Find(r => r["id"] == id);
		}

		/// <summary>
		/// Copies of the rows whose column equals value, keyed 0..n-1 in table order.
		/// </summary>
		public Dictionary<int, Dictionary<string, string>> FindData(string table, string column, string value)
		{
			Dictionary<int, Dictionary<string, string>> ret = new Dictionary<int, Dictionary<string, string>>();
			foreach (Dictionary<string, string> row in Table(table))
			{
				string cell;
				if (row.TryGetValue(column, out cell) && cell == value)
				{
					ret.Add(ret.Count, new Dictionary<string, string>(row));
				}
			}
			return ret;
		}

		/// <summary>
		/// The cell of column in the row of that id; null when there is no such row or column.
		/// </summary>
		public string GetDataById(string table, string column, string id)
		{
			Dictionary<string, string> row = Row(table, id);
			string cell;
			return row != null && row.TryGetValue(column, out cell) ? cell : null;
		}

		/// <summary>
		/// A copy of the row of that id, for the caller to change; null when there is none.
		/// </summary>
		public Dictionary<string, string> GetDataRow(string table, string id)
		{
			Dictionary<string, string> row = Row(table, id);
			return row == null ? null : new Dictionary<string, string>(row);
		}

		/// <summary>
		/// The column of every row, in table order.
		/// </summary>
		public List<string> GetStringDataAll(string table, string column)
		{
			List<string> ret = new List<string>();
			foreach (Dictionary<string, string> row in Table(table)) ret.Add(row[column]);
			return ret;
		}

		public List<int> GetIntDataAll(string table, string column)
		{
			List<int> ret = new List<int>();
			foreach (Dictionary<string, string> row in Table(table)) ret.Add(Convert.ToInt32(row[column]));
			return ret;
		}

		/// <summary>
		/// The cell of column in the row of that id.
		/// </summary>
		public string GetStringData(string table, string column, int id)
		{
			return GetDataById(table, column, id.ToString());
		}

		public int GetDBDataCount(string table)
		{
			return Table(table).Count;
		}
	}
}
