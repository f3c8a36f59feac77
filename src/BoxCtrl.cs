/*
 * Static grid queries and damage helpers over the shared GameControl2.Instance.boxes list,
 * matching boxes by their X and Y cells. The Get methods collect boxes in different shapes around
 * a cell. ClearRow, ClearCol and DoHurt apply damage through Box2.DoDamage, which can destroy a
 * box. Unity defers Destroy to the end of the frame, so the list does not change while these loops
 * iterate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxCtrl : MonoBehaviour
{
	/// <summary>
	/// Hurts every box in row y once; an empty row does nothing.
	/// </summary>
	public static void ClearRow (int y, int damage = 1)
	{
		foreach (Box2 each in GameControl2.Instance.boxes) {
			if  (each.Y == y) {
				DoHurt (each, damage);
			}
		}
	}

	public static void ClearCol (int x, int damage = 1)
	{
		foreach (Box2 each in GameControl2.Instance.boxes) {
			if  (each.X == x) {
				DoHurt (each, damage);
			}
		}
	}

	public static List<Box2>  GetCol (int x)
	{	
		List<Box2> list = new List<Box2>();
		foreach (Box2 each in GameControl2.Instance.boxes) {
			if  (each.X == x) {
				list.Add (each);
			}
		}
		return list;
	}

	/// <summary>
	/// Collects up to eight boxes around (x, y); the box on (x, y) itself is not included.
	/// </summary>
	public static List<Box2>  Get9 (int x, int y)
	{	
		List<Box2> list = new List<Box2>();
		foreach (Box2 each in GameControl2.Instance.boxes) {
			if  (each.X == x && each.Y == y + 1
				|| each.X == x && each.Y == y - 1
				|| each.Y == y && each.X == x + 1
				|| each.Y == y && each.X == x - 1
				|| each.X == x + 1 && each.Y == y + 1
				|| each.X == x + 1 && each.Y == y - 1
				|| each.X == x - 1 && each.Y == y + 1
				|| each.X == x - 1 && each.Y == y - 1) {
				list.Add (each);
			}
		}
		return list;
	}

	/// <summary>
	/// Names where _box sits relative to (X, Y): Y + 1 is Upper and X + 1 is Left. A box that is
	/// not one of the eight neighbors, including one on the same cell, falls through to Left.
	/// </summary>
	public static Direction Directions (int X, int Y, Box2 _box)
	{	
		if (X == _box.X && (_box.Y == Y + 1)) return Direction.Upper;
		if (X == _box.X && (_box.Y == Y - 1)) return Direction.Lower;
		if (Y == _box.Y && (_box.X == X + 1)) return Direction.Left;
		if (Y == _box.Y && (_box.X == X - 1)) return Direction.Right;
		if ((X + 1) == _box.X && (_box.Y == Y + 1)) return Direction.LeftUpper;
		if ((X + 1) == _box.X && (_box.Y == Y - 1)) return Direction.LeftLower;
		if ((X - 1) == _box.X && (_box.Y == Y + 1)) return Direction.RightUpper;
		if ((X - 1) == _box.X && (_box.Y == Y - 1)) return Direction.RightLower;
		return Direction.Left;
	}

	/// <summary>
	/// For a diagonal direction, returns the boxes on the other three cells of the 2×2 block that
	/// the direction marks; LeftUpper, for example, takes (x, y+1), (x+1, y) and (x+1, y+1).
	/// Non-diagonal directions return an empty list.
	/// </summary>
	public static List<Box2> GetRainbow (int x, int y, Direction type)
	{	
		List<Box2> list = new List<Box2>();
		switch (type) {
		case Direction.LeftUpper:
			foreach (Box2 each in GameControl2.Instance.boxes) {
				if  (each.X == x && each.Y == y + 1
					|| each.Y == y && each.X == x + 1
					|| each.X == x + 1 && each.Y == y + 1)
					list.Add (each);
			}
			break;
		case Direction.LeftLower:
			foreach (Box2 each in GameControl2.Instance.boxes) {
				if  (each.X == x && each.Y == y - 1
					|| each.Y == y && each.X == x + 1
					|| each.X == x + 1 && each.Y == y - 1)
					list.Add (each);
			}
			break;
		case Direction.RightUpper:
			foreach (Box2 each in GameControl2.Instance.boxes) {
				if  (each.X == x && each.Y == y + 1
					|| each.Y == y && each.X == x - 1
					|| each.X == x - 1 && each.Y == y + 1)
					list.Add (each);
			}
			break;
		case Direction.RightLower:
			foreach (Box2 each in GameControl2.Instance.boxes) {
				if  (each.X == x && each.Y == y - 1
					|| each.Y == y && each.X == x - 1
					|| each.X == x - 1 && each.Y == y - 1)
					list.Add (each);
			}
			break;
		}
		return list;
	}

	/// <summary>
	/// The four edge neighbors only, without the diagonals.
	/// </summary>
	public static List<Box2> GetDarts (int x, int y)
	{	
		List<Box2> list = new List<Box2>();
		foreach (Box2 each in GameControl2.Instance.boxes) {
			if  (each.X == x && each.Y == y + 1
				|| each.X == x && each.Y == y - 1
				|| each.Y == y && each.X == x + 1
				|| each.Y == y && each.X == x - 1)
				list.Add (each);
		}
		return list;
	}

	/// <summary>
	/// Returns the box in column x with the largest Y, or null if the column is empty; when two
	/// boxes have the same Y, the first one found is kept.
	/// </summary>
	public static Box2 GetTop (int x, int y)
	{	
		Box2 item = null;
		foreach (Box2 each in GameControl2.Instance.boxes) {
			if  (each.X == x) {
				if (item == null)
					item = each;
				else if (each.Y > item.Y)
					item = each;
			}
		}
		return item;
	}

	public static void DoHurt (Box2 item, int damage)
	{
		item.DoDamage (damage);
		item.BoxCollisionAnimation ();
		// Score rises by the full damage even when the box had fewer hp left.
		GameControl2.Instance.Score += damage;
	}

	/// <summary>
	/// Picks 1 to 6 from cumulative weights: num below rateOne gives 1, below rateOne + rateTwo
	/// gives 2, and so on, with 6 for num at or past the total. For example, rates 10, 20, 30, 20,
	/// 10 and num 35 give 3, since 35 falls in [30, 60).
	/// </summary>
	public static int BoxSin (int num, int rateOne, int rateTwo, int rateThree, int rateFour, int rateFive)
	{
		int result = 0;

		if (num < rateOne)
			result = 1;
		else if (num < rateOne + rateTwo)
			result = 2;
		else if (num < rateOne + rateTwo + rateThree)
			result = 3;
		else if (num < rateOne + rateTwo + rateThree + rateFour)
			result = 4;
		else if (num < rateOne + rateTwo + rateThree + rateFour + rateFive)
			result = 5;
		else
			result = 6;
		return result;
	}
}
