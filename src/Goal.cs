/*
 * Defines one challenge: its type, target amount, coin reward and localized description. The
 * constructor computes the amount from the multiplier with a per-type formula and caps it only for
 * instant goals. It then builds the text from the active language pack and appends a suffix when
 * the goal is instant. CheckForComplete and GetAmountDescription compare and display progress
 * against that amount.
 */
using UnityEngine;

public class Goal
{
	public int _reward
	{
		get;
		set;
	}

	public GOALTYPE _type
	{
		get;
		private set;
	}

	public float _amount
	{
		get;
		private set;
	}

	public bool _instant
	{
		get;
		private set;
	}

	public string _goalString
	{
		get;
		private set;
	}

	public Goal(GOALTYPE type, int rewardMultiplier, bool instant)
	{
		// The enum's numeric value feeds the reward. For example, multiplier 3 with a type value
		// of 2 gives 50.
		_reward = (rewardMultiplier + (int)type) * 10;
		_type = type;
		_instant = instant;
		switch (_type)
		{
		case GOALTYPE.SCORE:
			// Multiplier 4 gives 2000. The 50000 cap applies only to instant goals.
			_amount = 1000 + 250 * rewardMultiplier;
			if (instant && _amount > 50000f)
			{
				_amount = 50000f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalscore"], _amount);
			break;
		case GOALTYPE.BONE:
			_amount = 1 + rewardMultiplier;
			if (instant && _amount > 12f)
			{
				_amount = 12f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalbreakbone"], _amount);
			break;
		case GOALTYPE.FLIP:
			_amount = 1 + rewardMultiplier;
			if (instant && _amount > 10f)
			{
				_amount = 10f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalflip"], _amount);
			break;
		case GOALTYPE.AIR:
			_amount = 2 + rewardMultiplier;
			if (instant && _amount > 15f)
			{
				_amount = 15f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalair"], _amount);
			break;
		case GOALTYPE.VEHICLEPART:
			_amount = 1 + rewardMultiplier;
			if (instant && _amount > 5f)
			{
				_amount = 5f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalvehicle"], _amount);
			break;
		case GOALTYPE.WITHOUTVEHICLE:
			_amount = 500 + 150 * rewardMultiplier;
			if (instant && _amount > 10000f)
			{
				_amount = 10000f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalwovehicle"], _amount);
			break;
		case GOALTYPE.VELOCITY:
			// VELOCITY always counts as instant for the suffix. Its cap, however, tests the
			// constructor argument, so with instant false and multiplier 20 the amount stays 120.
			_instant = true;
			_amount = 20 + 5 * rewardMultiplier;
			if (instant && _amount > 100f)
			{
				_amount = 100f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalvelo"], _amount);
			break;
		case GOALTYPE.TNT:
			_amount = 1 + rewardMultiplier;
			if (instant && _amount > 10f)
			{
				_amount = 10f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goaltnt"], _amount);
			break;
		case GOALTYPE.ARROW:
			_amount = 1 + rewardMultiplier;
			if (instant && _amount > 10f)
			{
				_amount = 10f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalarrow"], _amount);
			break;
		case GOALTYPE.SAW:
			_amount = 20 + 10 * rewardMultiplier;
			if (instant && _amount > 200f)
			{
				_amount = 200f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalsaw"], _amount);
			break;
		case GOALTYPE.ALIVE:
			_amount = 200 + 200 * rewardMultiplier;
			if (instant && _amount > 25000f)
			{
				_amount = 25000f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalalive"], _amount);
			break;
		case GOALTYPE.METER:
			_amount = 30 + 20 * rewardMultiplier;
			if (instant && _amount > 250f)
			{
				_amount = 250f;
			}
			_goalString = string.Format(GameData.Instance.usingLangPack["goalmove"], _amount);
			break;
		}
		// Types not listed leave _amount at 0, and any non-negative progress then completes them.
		if (_instant)
		{
			_goalString = _goalString + GameData.Instance.usingLangPack["atonce"];
		}
	}

	public bool CheckForComplete(float amount)
	{
		// The comparison is inclusive, so reaching the amount exactly completes the goal.
		return amount >= _amount;
	}

	public string GetAmountDescription(float currentAmount)
	{
		// Truncation drops fractions. For example, progress of 12.7 toward 30 shows "(12/30)".
		return string.Format("({0}/{1})", (long)currentAmount, (long)_amount);
	}
}
