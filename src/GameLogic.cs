using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rules of play behind BunTableController: selecting and swapping, matching, scoring,
/// specials, bombs and refilling. Grids are [column, row] with row 0 at the bottom; only the
/// first GameSize.columns x GameSize.rows cells are used.
/// </summary>
public class GameLogic
{
	public GameSizeItem GameSize;
	public SpriteBun[,] BunGrid = new SpriteBun[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
	public SpriteBunFrame[,] BackGrid = new SpriteBunFrame[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
	// Replaced by BunTableController.SetGameTableSize with the array it fills.
	public Vector3[,] GridPos = new Vector3[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
	
	private SpriteBun selectedBun = null;
	private SpriteBun tipBun = null;
	private bool guideShown = false;
	// 1 for the move itself, raised by each cascade after it.
	private int combo = 1;
	private float lastBombSoundTime = -1;
	// The buns of a line of four while they shake: they stay in Yes but count as unsettled until
	// KillRowOrColumn clears their line.
	private HashSet<SpriteBun> fourShakers = new HashSet<SpriteBun> ();
	
	public void InitTableBunTypes ()
	{
		selectedBun = null;
		tipBun = null;
		guideShown = false;
		combo = 1;
		fourShakers.Clear ();
		List<BunType> types = GameLevelController.Instance.typeList;
		for (int c=0; c<GameSize.columns; c++) {
			for (int r=0; r<GameSize.rows; r++) {
				// Leave out the fruit that would make three with the two cells to the left or below.
				List<BunType> free = new List<BunType> (types);
				if (c >= 2 && BunGrid [c - 1, r].Type == BunGrid [c - 2, r].Type) {
					free.Remove (BunGrid [c - 1, r].Type);
				}
				if (r >= 2 && BunGrid [c, r - 1].Type == BunGrid [c, r - 2].Type) {
					free.Remove (BunGrid [c, r - 1].Type);
				}
				SpriteBun bun = BunGrid [c, r];
				bun.Col = c;
				bun.Row = r;
				bun.Type = free [Random.Range (0, free.Count)];
				bun.Effect = BunEffect.Normal;
				bun.SubFace = BunSubFace.NoFace;
				bun.TargetBun = null;
				bun.TargetPosition = GridPos [c, r];
				bun.Status = BunState.Born;
			}
		}
		PlaceBombs (Const.KEY_BOMB_CROSS, BunType.BombCross);
		PlaceBombs (Const.KEY_BOMB_XX, BunType.BomboXX);
		PlaceBombs (Const.KEY_BOMB_3H3V, BunType.Bomb3H3V);
	}
	
	public BunType getRandomBunType ()
	{
		List<BunType> types = GameLevelController.Instance.typeList;
		return types [Random.Range (0, types.Count)];
	}
	
	public BunSubFace GetRandomBunSubFace (BunType type)
	{
		// About one fruit in ten carries a badge; bombs never do.
		if (!IsFruit (type) || Random.Range (0, 10) != 0) {
			return BunSubFace.NoFace;
		}
		return Const.Faces [Random.Range (0, Const.Faces.Count)];
	}
	
	public void TouchLogic (SpriteBun bun, int finger)
	{
		ClearTip ();
		if (!IsSettled (bun) || bun == selectedBun) {
			return;
		}
		if (IsBomb (bun.Type)) {
			selectedBun = null;
			combo = 1;
			Vector3 pos = GridPos [bun.Col, bun.Row];
			BunTableController.Instance.AddScore (pos, OnBunHit (bun));
			return;
		}
		SpriteBun other = selectedBun;
		int dc = IsSettled (other) ? other.Col - bun.Col : 0;
		int dr = IsSettled (other) ? other.Row - bun.Row : 0;
		// Not left, right, above or below the selected bun: it becomes the selection.
		if (dc * dc + dr * dr != 1) {
			selectedBun = bun;
			return;
		}
		selectedBun = null;
		other.TargetBun = bun;
		bun.TargetBun = other;
		if (SwapMatches (other, bun)) {
			combo = 1;
			ExchangeBunData (other, bun);
			other.Status = BunState.Exchage;
			bun.Status = BunState.Exchage;
		} else {
			// No line: the two go there and back, the grid is not changed.
			other.Status = BunState.ReExchang;
			bun.Status = BunState.ReExchang;
		}
		BunTableController.Instance.PlayPush ();
	}
	
	public void ExchangeBunData (SpriteBun a, SpriteBun b)
	{
		int col = a.Col;
		int row = a.Row;
		a.Col = b.Col;
		a.Row = b.Row;
		b.Col = col;
		b.Row = row;
		BunGrid [a.Col, a.Row] = a;
		BunGrid [b.Col, b.Row] = b;
	}
	
	public ulong FindBrother (SpriteBun bun)
	{
		if (!IsSettled (bun)) {
			return 0;
		}
		List<SpriteBun> h = Line (bun, true);
		List<SpriteBun> v = Line (bun, false);
		bool isH = h.Count >= 3;
		bool isV = v.Count >= 3;
		if (!isH && !isV) {
			return 0;
		}
		ClearTip ();
		BunTableController.Instance.PlaySame ();
		List<SpriteBun> line = isH ? h : v;
		if ((isH && isV) || line.Count >= 5) {
			// A T or L, or five in a line: the bun stays as a special and the others gather into it.
			if (isH && isV) {
				line.AddRange (v);
			}
			bun.Effect = (isH && isV) ? BunEffect.Bombo_T_Shape : BunEffect.Bombo_Five;
			bun.ShowHello ();
			BunTableController.Instance.PlayMaketee ();
			return KillBuns (line, bun, false);
		}
		if (line.Count == 4) {
			// The four shake; then FourShake calls KillRowOrColumn, which scores the whole line.
			BunTableController.Instance.PlayMaketee ();
			for (int i=0; i<4; i++) {
				fourShakers.Add (line [i]);
				line [i].shakeMe (isH, i == 3, "OnShakeCompleted");
			}
			return 0;
		}
		return KillBuns (line, null, false);
	}
	
	public void FallBunInColumn (int col)
	{
		// The column is worked out again from all its buns, so calls in any number and order end
		// the same: the staying buns keep their order at the bottom and the leaving ones (dying,
		// gathering or emptied) take the top cells.
		List<SpriteBun> order = new List<SpriteBun> ();
		List<SpriteBun> going = new List<SpriteBun> ();
		for (int r=0; r<GameSize.rows; r++) {
			SpriteBun bun = BunGrid [col, r];
			if (IsGoing (bun)) {
				going.Add (bun);
			} else {
				order.Add (bun);
			}
		}
		order.AddRange (going);
		Vector3 step = GridPos [col, 1] - GridPos [col, 0];
		for (int r=0; r<GameSize.rows; r++) {
			SpriteBun bun = order [r];
			bool moved = bun.Row != r;
			BunGrid [col, r] = bun;
			bun.Row = r;
			if (bun.Type == BunType.Empty) {
				// Emptied and not flying yet (OnReborn gives the type): start just above the board.
				bun.transform.position = GridPos [col, r] + step * going.Count;
				bun.TargetPosition = GridPos [col, r];
			} else if (moved && !IsGoing (bun)) {
				// A dying or gathering bun only takes its new Row; it will come back through here.
				fourShakers.Remove (bun);
				iTween.Stop (bun.gameObject);
				bun.TargetPosition = GridPos [col, r];
				bun.Status = BunState.Fall;
			}
		}
	}
	
	public void CheckAndGetScore (int col)
	{
		if (col < 0 || col >= GameSize.columns) {
			return;
		}
		// The settled buns of the column that stand in a line; crossings first so a T or L keeps
		// its shape.
		List<SpriteBun> found = new List<SpriteBun> ();
		for (int r=0; r<GameSize.rows; r++) {
			SpriteBun bun = BunGrid [col, r];
			if (!IsSettled (bun)) {
				continue;
			}
			bool isH = Line (bun, true).Count >= 3;
			bool isV = Line (bun, false).Count >= 3;
			if (isH && isV) {
				found.Insert (0, bun);
			} else if (isH || isV) {
				found.Add (bun);
			}
		}
		if (found.Count == 0) {
			return;
		}
		combo++;
		BunTableController.Instance.PlayComboup ();
		int mc = GameSize.columns / 2;
		BunLabelBarController.Instance.ShowComboTip (GridPos [mc, GameSize.rows - 1], GridPos [mc, GameSize.rows - 2], combo.ToString ());
		foreach (SpriteBun bun in found) {
			Vector3 pos = GridPos [bun.Col, bun.Row];
			ulong score = FindBrother (bun);
			if (score > 0) {
				BunTableController.Instance.AddScore (pos, score);
			}
		}
	}
	
	public ulong Kill3X3 (SpriteBun bun)
	{
		// Cleared so the effect goes off once, even when the bun is caught in its own square.
		bun.Effect = BunEffect.Normal;
		return KillBuns (Cells (bun.Col - 1, bun.Row - 1, bun.Col + 1, bun.Row + 1), null, true);
	}
	
	public ulong Kill5X5 (SpriteBun bun)
	{
		bun.Effect = BunEffect.Normal;
		return KillBuns (Cells (bun.Col - 2, bun.Row - 2, bun.Col + 2, bun.Row + 2), null, false);
	}
	
	public ulong KillCross (SpriteBun bun)
	{
		bun.Effect = BunEffect.Normal;
		return KillBuns (Cross (bun.Col, bun.Row, 0), null, false);
	}
	
	public ulong KillBrothers (SpriteBun bun)
	{
		bun.Effect = BunEffect.Normal;
		List<SpriteBun> buns = Brothers (bun.Type);
		buns.Add (bun);
		return KillBuns (buns, null, false);
	}
	
	public void KillRowOrColumn (int c, int r)
	{
		// c = -1 clears row r, r = -1 clears column c.
		List<SpriteBun> line = Cross (c, r, 0);
		foreach (SpriteBun bun in line) {
			// The shaking four go with their line; their other shakes need not clear it again.
			if (fourShakers.Remove (bun)) {
				iTween.Stop (bun.gameObject);
			}
		}
		ulong score = KillBuns (line, null, false);
		int mc = c < 0 ? GameSize.columns / 2 : c;
		int mr = r < 0 ? GameSize.rows / 2 : r;
		if (InBoard (mc, mr)) {
			BunTableController.Instance.AddScore (GridPos [mc, mr], score);
		}
	}
	
	public ulong OnBunHit (SpriteBun bun)
	{
		if (!IsSettled (bun) || !IsBomb (bun.Type)) {
			return 0;
		}
		// Killing a bomb fires it, as for any bomb caught in a blast.
		return KillBuns (new List<SpriteBun> { bun }, null, false);
	}
	
	public void ShowTipBun ()
	{
		if (tipBun != null) {
			return;
		}
		List<SpriteBun> all = Cells (0, 0, GameSize.columns - 1, GameSize.rows - 1);
		foreach (SpriteBun bun in all) {
			if (!IsSettled (bun)) {
				return;
			}
		}
		bool hasBomb = false;
		foreach (SpriteBun bun in all) {
			hasBomb |= IsBomb (bun.Type);
			// Try the swaps with the right and the upper neighbour.
			for (int i=0; i<2; i++) {
				int c = bun.Col + 1 - i;
				int r = bun.Row + i;
				if (!InBoard (c, r) || !IsFruit (bun.Type) || !IsFruit (BunGrid [c, r].Type) || !SwapMatches (bun, BunGrid [c, r])) {
					continue;
				}
				bun.TargetBun = BunGrid [c, r];
				bun.ShowTip ();
				tipBun = bun;
				if (!guideShown && LoadingController.gameStatus.currentLevel == 0) {
					guideShown = true;
					BunLabelBarController.Instance.ShowStartGuid (bun);
				}
				return;
			}
		}
		// No swap can make a line: refill, unless a bomb is left to tap.
		if (!hasBomb) {
			KillAllBun ();
		}
	}
	
	public void KillAllBun ()
	{
		ClearTip ();
		selectedBun = null;
		fourShakers.Clear ();
		combo = 1;
		foreach (SpriteBun bun in Cells (0, 0, GameSize.columns - 1, GameSize.rows - 1)) {
			// A dying bun is on its way already; a bun not yet born has no size to come back to.
			if (bun.Status == BunState.Dieing || bun.Status == BunState.Died || bun.Status == BunState.Born) {
				continue;
			}
			iTween.Stop (bun.gameObject);
			bun.Status = BunState.Die;
		}
	}
	
	public void KillAllBunForNext ()
	{
		iTween.Stop ();
		selectedBun = null;
		tipBun = null;
		fourShakers.Clear ();
		foreach (SpriteBun bun in Cells (0, 0, GameSize.columns - 1, GameSize.rows - 1)) {
			bun.Status = BunState.Empty;
			bun.gameObject.SetActive (false);
		}
	}
	
	public void Sound3X3Shake ()
	{
		// The nine buns of a square end their shakes together: one bang is enough.
		if (lastBombSoundTime != Time.time) {
			lastBombSoundTime = Time.time;
			BunTableController.Instance.PlayBomb ();
		}
	}
	
	public void JetJuiceToWall (int x, int y)
	{
		if (InBoard (x, y) && null != BackGrid [x, y] && null != BunGrid [x, y]) {
			BackGrid [x, y].JuiceJet (BunGrid [x, y].Type);
		}
	}
	
	// Removes the settled buns of the list, each once: they gather into keeper, shake then die,
	// or die. A fruit scores 100 times the combo (a ScoreX2 / ScoreX4 badge doubles / quadruples
	// it, a TimeAdd badge gives 5 s) and splashes its frame; then the bombs and specials caught go
	// off. Returns the score of it all.
	private ulong KillBuns (List<SpriteBun> buns, SpriteBun keeper, bool shake)
	{
		ClearTip ();
		ulong score = 0;
		List<SpriteBun> killed = new List<SpriteBun> ();
		foreach (SpriteBun bun in buns) {
			if (bun == keeper || !IsSettled (bun)) {
				continue;
			}
			if (IsFruit (bun.Type)) {
				ulong points = 100 * (ulong)combo;
				if (bun.SubFace == BunSubFace.ScoreX2) {
					points *= 2;
				} else if (bun.SubFace == BunSubFace.ScoreX4) {
					points *= 4;
				} else if (bun.SubFace == BunSubFace.TimeAdd) {
					UserDataController.Instance.TimeRemain += 5;
				}
				score += points;
				JetJuiceToWall (bun.Col, bun.Row);
			}
			if (null != keeper) {
				bun.TargetPosition = GridPos [keeper.Col, keeper.Row];
				bun.Status = BunState.Gather;
			} else if (shake) {
				// Dieing keeps it out of play until OnShakeCompletedDie sets Die.
				bun.Status = BunState.Dieing;
				bun.shakeMe (true, false, "OnShakeCompletedDie");
			} else {
				bun.Status = BunState.Die;
			}
			killed.Add (bun);
		}
		foreach (SpriteBun bun in killed) {
			if (IsBomb (bun.Type)) {
				score += FireBomb (bun);
			} else if (bun.Effect == BunEffect.Bombo_Five) {
				score += Kill5X5 (bun);
			} else if (bun.Effect == BunEffect.Bombo_T_Shape) {
				score += Kill3X3 (bun);
			}
		}
		return score;
	}
	
	// BombCross: its row and column; Bomb3H3V: the three rows and three columns through it;
	// BomboXX: every bun of one fruit.
	private ulong FireBomb (SpriteBun bun)
	{
		if (bun.Type == BunType.BomboXX) {
			return KillBuns (Brothers (getRandomBunType ()), null, false);
		}
		int w = bun.Type == BunType.Bomb3H3V ? 1 : 0;
		return KillBuns (Cross (bun.Col, bun.Row, w), null, false);
	}
	
	// The run of settled buns of bun's fruit through its cell along its row or column, bun included.
	private List<SpriteBun> Line (SpriteBun bun, bool horizontal)
	{
		List<SpriteBun> line = new List<SpriteBun> ();
		line.Add (bun);
		if (!IsFruit (bun.Type)) {
			return line;
		}
		int dc = horizontal ? 1 : 0;
		int dr = horizontal ? 0 : 1;
		for (int dir=-1; dir<=1; dir+=2) {
			int c = bun.Col + dc * dir;
			int r = bun.Row + dr * dir;
			while (InBoard (c, r) && IsSettled (BunGrid [c, r]) && BunGrid [c, r].Type == bun.Type) {
				line.Add (BunGrid [c, r]);
				c += dc * dir;
				r += dr * dir;
			}
		}
		return line;
	}
	
	// Tries the swap on the grid, looks for a line through either bun, and swaps back.
	private bool SwapMatches (SpriteBun a, SpriteBun b)
	{
		ExchangeBunData (a, b);
		bool match = Line (a, true).Count >= 3 || Line (a, false).Count >= 3
			|| Line (b, true).Count >= 3 || Line (b, false).Count >= 3;
		ExchangeBunData (a, b);
		return match;
	}
	
	// The buns of the cells c0..c1 x r0..r1 that lie on the board.
	private List<SpriteBun> Cells (int c0, int r0, int c1, int r1)
	{
		List<SpriteBun> buns = new List<SpriteBun> ();
		for (int c=c0; c<=c1; c++) {
			for (int r=r0; r<=r1; r++) {
				if (InBoard (c, r) && null != BunGrid [c, r]) {
					buns.Add (BunGrid [c, r]);
				}
			}
		}
		return buns;
	}
	
	// Rows r-w..r+w and columns c-w..c+w; a row or column off the board (-1) adds nothing.
	private List<SpriteBun> Cross (int c, int r, int w)
	{
		List<SpriteBun> buns = Cells (0, r - w, GameSize.columns - 1, r + w);
		buns.AddRange (Cells (c - w, 0, c + w, GameSize.rows - 1));
		return buns;
	}
	
	private List<SpriteBun> Brothers (BunType type)
	{
		return Cells (0, 0, GameSize.columns - 1, GameSize.rows - 1).FindAll (b => b.Type == type);
	}
	
	// Puts the bombs bought in the shops on random fruit cells and sets the stored count back to 0.
	private void PlaceBombs (string key, BunType type)
	{
		int count = PlayerPrefs.GetInt (key, 0);
		for (int i=0; i<count; i++) {
			List<SpriteBun> fruits = Cells (0, 0, GameSize.columns - 1, GameSize.rows - 1).FindAll (b => IsFruit (b.Type));
			if (fruits.Count == 0) {
				break;
			}
			fruits [Random.Range (0, fruits.Count)].Type = type;
		}
		PlayerPrefs.SetInt (key, 0);
	}
	
	private void ClearTip ()
	{
		if (null != tipBun) {
			tipBun.StopTip ();
			tipBun = null;
		}
	}
	
	// In Yes and not one of a shaking four: the only buns that match, swap or get killed.
	private bool IsSettled (SpriteBun bun)
	{
		return null != bun && bun.Status == BunState.Yes && !fourShakers.Contains (bun);
	}
	
	// Dying, gathering or emptied: it will leave its cell and come back from the top.
	private bool IsGoing (SpriteBun bun)
	{
		switch (bun.Status) {
		case BunState.Die:
		case BunState.Dieing:
		case BunState.Died:
		case BunState.Gather:
		case BunState.Gathering:
		case BunState.Gathered:
			return true;
		}
		return bun.Type == BunType.Empty || bun.Type == BunType.Unknown;
	}
	
	private bool IsFruit (BunType type)
	{
		return Const.Fruits.Contains (type);
	}
	
	private bool IsBomb (BunType type)
	{
		return type == BunType.BombCross || type == BunType.BomboXX || type == BunType.Bomb3H3V;
	}
	
	private bool InBoard (int c, int r)
	{
		return c >= 0 && r >= 0 && c < GameSize.columns && r < GameSize.rows;
	}
}
