/*
 * Defines achievement ids as public static ints numbered 0 to 15, so each award is one small
 * integer index.
 */
using UnityEngine;

public class AwardsClass : MonoBehaviour {

	/// <summary>
	/// With no initializer this takes the int default of 0, placing it just before COLLECT_20_GIFTS
	/// at 1.
	/// </summary>
	public static int FINISH_TUTORIAL;

	public static int COLLECT_20_GIFTS = 1;
	public static int COLLECT_ALLCOINS_IN_SPIRAL = 2;
	public static int GET_7_SCORE = 3;
	public static int BEAT_1ST_RECORD = 4;
	public static int BEAT_10NTH_RECORD = 5;
	public static int PLAY_100_TIMES = 6;
	public static int PLAY_1000_TIMES = 7;
	public static int SHARE_SCORE = 8;
	public static int RETURN_EVERYDAY_FOR_WEEK = 9;
	public static int P_W_EACH_OF_FREE_BALLS = 10;
	public static int GET_10_WO_PICKING = 11;
	public static int GET_50_SCORE = 12;
	public static int GET_100_SCORE = 13;
	public static int GET_500_SCORE = 14;
	public static int ALL_ACHIEVEMENTS = 15;

}
