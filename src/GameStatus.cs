/*
 * Snapshot of play progress: difficulty, moves, pets, saves, stars, level numbers, running score
 * and play state. The constructor's parameters run (d, m, p, s, tm, sv, tl, cl, ts, ps), which is
 * not the field order.
 */
using System;

public struct GameStatus
{
	public int difficulty;
	public int moves;
	public int totalMoves;
	public int pets;
	public int saves;
	public int stars;
	public int totalLevel;
	public int currentLevel;
	public UInt64 totalScore;

	public PlayStatus playStatus;
	
	public GameStatus(int d, int m, int p, int s, int tm, int sv, int tl, int cl, UInt64 ts, PlayStatus ps)
	{
		difficulty=d;
		moves=m;
		totalMoves=tm;
		pets=p;
		stars=s;
		saves=sv;
		totalLevel=tl;
		currentLevel=cl;
		totalScore=ts;

		playStatus=ps;
	}
}
