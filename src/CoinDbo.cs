/*
 * Keeps the coin balance and the tool counts in PlayerPrefs, one integer key each. Buying a tool
 * first takes the tool's fixed price from the coin balance and adds stock only if that succeeds.
 */
using System;
using UnityEngine;

public class CoinDbo
{
	public static string KEY_TOTAL_COIN = Const.KEY_TOTAL_COIN;
	public static string KEY_TOOL_DOUBLE = "num_double";
	public static string KEY_TOOL_STEP = "num_step";
	public static string KEY_TOOL_BOMB = "num_bomb";
	public static string KEY_TOOL_THUNDER = "num_thunder";
	public static string KEY_TOOL_BALLOON = "num_balloon";
	public static string KEY_TOOL_BULLDOZER = "num_bulldozer";


    /// <summary>
    /// Prices per purchase call. Each is charged once, whatever num is passed to BuyTool.
    /// </summary>
    private int PRICE_TOOL_DOUBLE = 50;
    private int PRICE_TOOL_STEP = 100;
    private int PRICE_TOOL_BOMB = 100;
    private int PRICE_TOOL_THUNDER = 150;
    private int PRICE_TOOL_BALLOON = 200;
    private int PRICE_TOOL_BULLDOZER = 200;

	public int CoinNum ()
	{
		return PlayerPrefs.GetInt (KEY_TOTAL_COIN, 0);
	}
	
	public bool BuyTool(string toolName, int num)
	{
		// An unknown tool name, or a balance below the price, returns false with no coins spent
		// and no stock added.
		if(toolName.Equals(KEY_TOOL_DOUBLE))
		{
			if(ConsumeCoin(PRICE_TOOL_DOUBLE))
			{
				AddTool(toolName, num);
				return true;
			}
		} else if(toolName.Equals(KEY_TOOL_STEP))
		{
			if(ConsumeCoin(PRICE_TOOL_STEP))
			{
				AddTool(toolName, num);
				return true;
			}
		} else if(toolName.Equals(KEY_TOOL_BOMB))
		{
			if(ConsumeCoin(PRICE_TOOL_BOMB))
			{
				AddTool(toolName, num);
				return true;
			}
		} else if(toolName.Equals(KEY_TOOL_THUNDER))
		{
			if(ConsumeCoin(PRICE_TOOL_THUNDER))
			{
				AddTool(toolName, num);
				return true;
			}
		} else if(toolName.Equals(KEY_TOOL_BALLOON))
		{
			if(ConsumeCoin(PRICE_TOOL_BALLOON))
			{
				AddTool(toolName, num);
				return true;
			}
		} else if(toolName.Equals(KEY_TOOL_BULLDOZER))
		{
			if(ConsumeCoin(PRICE_TOOL_BULLDOZER))
			{
				AddTool(toolName, num);
				return true;
			}
		}
		return false;
	}

	
	public bool ConsumeCoin (int c)
	{
		int totalCoin = PlayerPrefs.GetInt (KEY_TOTAL_COIN, 0);
		// Example: with 120 coins, a price of 100 leaves 20 and returns true, while a price of 150
		// returns false and keeps 120.
		if (totalCoin >= c) {
			totalCoin -= c;
			PlayerPrefs.SetInt (KEY_TOTAL_COIN, totalCoin);
			return true;
		} else {
			return false;
		}
	}
	
	private void AddTool(string toolName, int num)
	{
		// A tool key that was never set counts as 0.
		int total = PlayerPrefs.GetInt(toolName, 0);
		if(total + num < int.MaxValue)
		{
			PlayerPrefs.SetInt(toolName, total + num);
		}
	}
}
