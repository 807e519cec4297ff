/*
 * Places items around the border of a grid, one per AddItem call, starting at cell [0,0]. The walk
 * first moves along the first index, which is the horizontal axis, and then turns down, back and
 * up. Each turn clears the previous direction's SortState flag so that direction is not taken
 * again. SortDraw repositions every stored item after each add, and ClearAll destroys the items
 * and restarts the walk.
 */
using UnityEngine;

public class SnakeGrid : MonoBehaviour {

	Transform[,] trArray;



	bool[] SortState;

	int row,col,total;
	public float CellX,CellY;
	public float SpacingX,SpacingY;
	public int GRow;
	public int GCol;

	void Awake()
	{
		trArray = new Transform[GCol,GRow];
		SortState = new bool[]{ true,true,true,true};
		row = 0;
		col = 0;
		total = 0;
	}
	

	public void AddItem(Transform tr) {
		if (tr == null)
			return;

		tr.SetParent (transform);
		tr.gameObject.SetActive (true);
		// 第一个item
		if (row==0 && col==0 && total==0) {
			if (trArray==null) {
				trArray = new Transform[GCol,GRow];
				SortState = new bool[]{ true,true,true,true};
			}
			trArray[row,col] = tr;
			total ++;
		} else if (row+1<GCol && trArray[row+1,col] == null && SortState[0]==true) {
			trArray[row+1,col] = tr;
			row++;
		} else if (col+1<GRow && trArray[row,col+1] == null && SortState[1]==true) {
			SortState[0] = false;
			trArray[row,col+1] = tr;
			col++;
		} else if (row-1>=0 && trArray[row-1,col] == null && SortState[2]==true) {
			SortState[1] = false;
			trArray[row-1,col] = tr;
			row--;
		} else if (col-1>=0 && trArray[row,col-1] == null && SortState[3]==true) {
			SortState[2] = false;
			trArray[row,col-1] = tr;
			col--;
		} else {
			// Once the border is full, the item stays parented and active but is not stored, so
			// SortDraw never places it and ClearAll never destroys it.
			SortState[3] = false;
		}
		SortDraw ();
	}

	public void SortDraw() {
		for (int i = 0; i < GCol; i++) {
			for (int j = 0; j < GRow; j++) {
				if (trArray [i, j] != null) {
					trArray[i, j].localScale = Vector3.one;
					trArray[i, j].localEulerAngles = Vector3.zero;
					RectTransform rt = trArray [i, j] as RectTransform;
					rt.sizeDelta = new Vector2 (CellX,CellY);
					// With CellY 100 and SpacingY 10, j=2 gives y = -200 + 20 = -180.
					rt.anchoredPosition3D = new Vector3(i*CellX,-j*CellY,0);
					if (i == 0 && j != 0) {
						rt.anchoredPosition += new Vector2(0, j*SpacingY);
					} else {
						rt.anchoredPosition += new Vector2(i*SpacingX, j*SpacingY);
					}
				}
			}
		}
	}

	public void ClearAll() {
		for (int i = 0; i < GCol; i++) {
			for (int j = 0; j < GRow; j++) {
				if (trArray [i, j] != null) {
					GameObject.Destroy (trArray[i, j].gameObject);
					trArray [i, j] = null;
				}
			}
		}
		row = col = total = 0;
		SortState = new bool[]{ true,true,true,true};
	}

	public int GetCount() {
		// Counts the border cells: GRow 4 and GCol 5 give 20 - 2*3 = 14, which matches the cells
		// the walk fills.
		return GRow * GCol - (GRow - 2) * (GCol - 2);
	}

}
