/*
 * Serializable jagged grid of integer rows, nine rows by default, with helpers for row count and
 * row length.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArrayList
{
	public rowData[] rows = new rowData[9];

	public int RowCount ()
	{
		return rows.Length;
	}

	public int RowLength (int i)
	{
		return rows[i].row.Length;
	}

	[System.Serializable]
	public struct rowData
	{
		public int[] row;
	}
}
