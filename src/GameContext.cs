/*
 * Holds fixed UI texts and four achievement counters, and checks achievement conditions whenever a
 * counter changes. Each counter setter stores its value and then calls
 * GameContextBoolExpression.TestAll. TestAll takes every expression ever made by Get and checks
 * its condition string against the current counters. It calls the expression's listeners when the
 * condition holds. A condition is read by splitting on "||" and then "&&", and each comparison is
 * looked up by reflection on GameContext's public properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// UI texts, and the values achievement conditions test; setting a value re-tests the conditions.
/// </summary>
public class GameContext : Singleton<GameContext>
{
	public readonly string txt_tips_1 = "Tap the gas during the countdown to keep the revs near the green mark.";
	public readonly string txt_tips_2 = "Shift when the fourth light turns on for a perfect shift.";
	public readonly string txt_tips_3 = "Nitro gives a short burst of speed; upgrade it in the garage.";
	public readonly string txt_tips_4 = "Damaged cars race badly. Visit the mechanic to repair them.";
	public readonly string txt_tips_5 = "Win Underground races to climb the season ranking.";
	public readonly string txt_tutorial_1 = "Press the gas to rev the engine before the start.";
	public readonly string txt_tutorial_2 = "Watch the shift lights and press the gear button at the right moment.";
	public readonly string txt_tutorial_3 = "A perfect shift keeps your speed. Try it now!";
	public readonly string txt_underground = "Race real players for big prizes. Each run needs a ticket; bank your winnings before you lose them.";
	public readonly string txt_agent = "Hire an agent and earn more prize money from your next races.";
	public readonly string txt_agent_bought = "Your agent is working for you. Races left: {0}";
	public readonly string txt_mechanic = "The mechanic repairs your car's damage.";
	public readonly string txt_achievement = "Achievement complete: {0}";

	/// <summary>
	/// Test reads only public properties through GetProperty, so conditions can name the ac_
	/// members but not these fields or the txt_ strings.
	/// </summary>
	int m_daily, m_fix, m_quickupgrade;
	float m_underground_rank;

	/// <summary>
	/// Every set re-tests all expressions, even when the value is unchanged, so a condition that
	/// already holds calls its listeners again.
	/// </summary>
	public int ac_daily { get { return m_daily; } set { m_daily = value; GameContextBoolExpression.TestAll(); } }
	public int ac_fix { get { return m_fix; } set { m_fix = value; GameContextBoolExpression.TestAll(); } }
	public int ac_quickupgrade { get { return m_quickupgrade; } set { m_quickupgrade = value; GameContextBoolExpression.TestAll(); } }
	public float ac_underground_rank { get { return m_underground_rank; } set { m_underground_rank = value; GameContextBoolExpression.TestAll(); } }
}

/// <summary>
/// A condition over GameContext values, such as "ac_daily >= 7" or "ac_fix == 1 &amp;&amp; ac_daily > 2":
/// comparisons (&gt;=, &lt;=, ==, &gt;, &lt;) of a GameContext member with a number, joined by &amp;&amp; and ||.
/// Listeners are called each time a value changes while the condition holds.
/// </summary>
public class GameContextBoolExpression
{
	/// <summary>
	/// Get adds an entry here and nothing removes one; calling Get twice with the same key gives
	/// two entries, each with its own listeners.
	/// </summary>
	static List<GameContextBoolExpression> s_all = new List<GameContextBoolExpression>();
	string m_key;
	Action<string, object> m_listener;

	public static GameContextBoolExpression Get(string key)
	{
		GameContextBoolExpression e = new GameContextBoolExpression();
		e.m_key = key;
		s_all.Add(e);
		return e;
	}

	public void StartListening(Action<string, object> listener)
	{
		// Delegates combine, so adding the same listener twice makes it run twice per passing
		// test.
		m_listener += listener;
	}

	public static void TestAll()
	{
		// Loops over a copy, so a listener that calls Get can add to s_all without breaking this
		// loop.
		foreach (GameContextBoolExpression e in s_all.ToArray())
		{
			if (e.m_listener != null && e.IsTrue())
				e.m_listener(e.m_key, GameContext.Instance);
		}
	}

	bool IsTrue()
	{
		// && binds tighter than ||: "ac_fix == 1 && ac_daily > 2 || ac_daily >= 7" is true when
		// either group has all of its comparisons true. Parentheses are not treated as grouping.
		foreach (string any in m_key.Split(new[] { "||" }, StringSplitOptions.None))
		{
			bool all = true;
			foreach (string one in any.Split(new[] { "&&" }, StringSplitOptions.None))
				all &= Test(one);
			if (all)
				return true;
		}
		return false;
	}

	static bool Test(string cond)
	{
		// ">=" and "<=" come before ">" and "<" in the alternation, so "ac_daily >= 7" gives the
		// groups "ac_daily", ">=" and "7".
		Match m = Regex.Match(cond, @"^\s*(\w+)\s*(>=|<=|==|>|<)\s*(-?[\d.]+)\s*$");
		// Text the pattern rejects, or a name with no matching property, makes the comparison
		// false.
		var p = m.Success ? typeof(GameContext).GetProperty(m.Groups[1].Value) : null;
		if (p == null)
			return false;
		// Int and float properties are both compared as float; the number is parsed with the
		// invariant culture, so '.' is always the decimal mark.
		float v = Convert.ToSingle(p.GetValue(GameContext.Instance)), n = float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
		switch (m.Groups[2].Value)
		{
			case ">=": return v >= n;
			case "<=": return v <= n;
			case "==": return v == n;
			case ">": return v > n;
			// Only "<" can reach this case, since the pattern allows just five operators.
			default: return v < n;
		}
	}
}
