/*
 * Plays the PugilStick level through the Play helper and checks it by the drawn screen, the
 * printed sound and load lines and the bridge output. The helpers reach the first opponent through
 * the Game State object, tame it by emptying its combos, skip the help with a tap, and read health
 * off the bars drawn at y 10. Private health is set by reflection, so a knockout can be forced
 * with a single swing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PugilStickTests
{
	/// <summary>
	/// Looked up on every use, so it always follows the current level's game state.
	/// </summary>
	static Fighter Foe { get { return GameObject.Find ("Game State").GetComponent<PugilGameState> ().opponents[0]; } }

	// The first opponent picks no combos, and its stick stays level: its swing of 1 is far below 0.65 x 10.
	static void Passive ()
	{
		Foe.aiCombos = new Fighter.AICombo [0];
		Foe.tiltThreshold = 10;
	}

	// A tap skips the help; the countdown's Go comes four seconds later.
	static void Fight ()
	{
		Play.Tap (480, 300);
		Play.Do ("wait 4");
	}

	// An attack button (or the push) held for a few frames; the swing lands a second after the touch.
	static void Hit (int x, int y = 550)
	{
		// Tests hit at x 100 for the left button and 860 for the right on the y 550 row, at (40,
		// 400) for the power button and at (480, 600) for the push.
		Play.Do ("touch " + x + " " + y, "wait 0.1", "release", "wait 1");
	}

	// Health as the bars show it: the player's on the left (0), the opponent's on the right (1).
	static double Health (int side)
	{
		// The bars come in pairs in drawing order, the full one first and the filled one second; a
		// fill of 196 px on a 200 px bar gives 98.
		List<Drawn> bars = Engine.screen.FindAll (d => d.what == "uiTexture" && Math.Round (d.position.y) == 10);
		return Math.Round (bars[2 * side + 1].position.width / bars[2 * side].position.width * 100);
	}

	// The opponent's knockout dots, on the right.
	static int OpponentDots ()
	{
		// Dots are told apart by their 31 px height and their place in the right half of the 960
		// px screen.
		return Engine.screen.FindAll (d => Math.Round (d.position.height) == 31 && d.position.x > 480).Count;
	}

	static bool Playing (Fighter fighter, string clip)
	{
		// A clip counts as playing while its state is enabled.
		return fighter.GetComponentInChildren<Animation> ()[clip].enabled;
	}

	[Fact]
	public void HelpShowsEightSecondsThenTheCountdownStartsAndTheFirstOpponentWakes ()
	{
		Play.Start ("PugilStick");
		// At 7.9 seconds the help is still up and no opponent exists; by 8.1 the countdown shows
		// its first number and the opponent has appeared.
		Play.Do ("wait 7.9");
		Assert.StartsWith ("helpTexture", Play.Screen ());
		Assert.Null (GameObject.Find ("Opponent 1"));
		Play.Do ("wait 0.2");
		Assert.StartsWith ("i3", Play.Screen ());
		Assert.Equal ("sound sound_321", Play.printed.FindLast (l => l.StartsWith ("sound")));
		Assert.NotNull (GameObject.Find ("Opponent 1"));
	}

	[Fact]
	public void ATouchEndsTheHelpAndTheCountdownsGoStartsRoundOneAndItsTimer ()
	{
		Play.Start ("PugilStick");
		// The countdown numbers change a second apart, Go shows 3.8 seconds after the tap, and the
		// Round 1 text follows 0.3 seconds after Go.
		Play.Tap (480, 300);
		Assert.StartsWith ("i3", Play.Screen ());
		Play.Do ("wait 1");
		Assert.StartsWith ("i2", Play.Screen ());
		Play.Do ("wait 1");
		Assert.StartsWith ("i1", Play.Screen ());
		Play.Do ("wait 1.8");
		Assert.StartsWith ("igo", Play.Screen ());
		Assert.DoesNotContain ("Round 1", Play.Screen ());
		Assert.Equal (new[] { "sound sound_321", "sound sound_321", "sound sound_321", "sound sound_go" }, Play.printed.FindAll (l => l.StartsWith ("sound")));
		Play.Do ("wait 0.3");
		Assert.Contains ("\"Round 1\"", Play.Screen ());
		// The timer reads 0:dd just after Go and 1:dd a second later, so its leading field counts
		// seconds.
		Assert.Matches ("\"0:\\d\\d\" at", Play.Screen ());
		Play.Do ("wait 1");
		Assert.Matches ("\"1:\\d\\d\" at", Play.Screen ());
	}

	[Fact]
	public void TheTiltPicksALowMidOrHighSwingThatHitsForItsOwnDamageAndReaction ()
	{
		Play.Start ("PugilStick");
		Passive ();
		Fight ();
		// level: mid, both sticks level, a quarter of 5
		Hit (100);
		Assert.Equal (98, Health (1));
		Assert.True (Playing (Foe, "takeHitRightBody01"));
		Assert.Contains ("numbersTexture", Play.Screen ());
		Assert.Contains (Play.printed, l => l.StartsWith ("sound sound_hit_damage"));
		// the hit's spark is fading out
		Assert.InRange (GameObject.Find ("Player").transform.Find ("Hit Particles/Hit Particles 1").renderer.material.color.a, 0.5f, 0.95f);
		// right side up: a low left swing, one side apart, half
		Play.Do ("tilt 0 0.5 0", "wait 0.2");
		Hit (100);
		Assert.Equal (95, Health (1));
		// The low swing must not trigger the head reaction; only the high one does.
		Assert.False (Playing (Foe, "takeHitRightHead01"));
		// left side up: high, to the head
		Play.Do ("tilt 0 -0.5 0", "wait 0.2");
		Hit (100);
		Assert.Equal (92, Health (1));
		Assert.True (Playing (Foe, "takeHitRightHead01"));
	}

	[Fact]
	public void BothButtonsBlock_ABlockedHitDoesNoDamageAndBreaksTheCombo_APushBreaksTheBlock ()
	{
		Play.Start ("PugilStick");
		// the opponent waits two seconds, then holds a block
		Foe.aiCombos = new Fighter.AICombo[] { new Fighter.AICombo {
			actions = new Fighter.AIAction[] { new Fighter.AIAction { action = Fighter.Action.None, holdButtonTime = 2 },
				new Fighter.AIAction { action = Fighter.Action.Block, holdButtonTime = 100 } },
			weight = 1, dontPickIfOpponentIs = new Fighter.State [0] } };
		Fight ();
		Fighter player = GameObject.Find ("Player").GetComponent<Fighter> ();
		// Both attack buttons held together make the block, which ends within 0.1 seconds of
		// release.
		Play.Do ("touch 100 550", "touch 860 550", "wait 0.2");
		Assert.Contains ("sound sound_block", Play.printed);
		Assert.True (Playing (player, "block01"));
		Play.Do ("release", "wait 0.1");
		Assert.False (Playing (player, "block01"));

		// Left, right, left builds the Triple Strike combo.
		Hit (100);
		Hit (860);
		Play.Do ("touch 100 550", "wait 0.1", "release");
		Assert.Contains ("[Triple Strike]", Play.Screen ());
		double health = Health (1);
		Assert.True (health < 100);
		// a power button held as the swing lands goes with the combo that the block breaks
		Play.Do ("touch 40 400", "wait 1", "release");
		// The blocked finishing swing leaves health unchanged and clears the combo.
		Assert.True (Playing (Foe, "block01"));
		Assert.Equal (health, Health (1));
		Assert.Contains (Play.printed, l => l.StartsWith ("sound sound_hit_block"));
		Assert.DoesNotContain ("[Triple Strike]", Play.Screen ());

		// The push sounds and ends the block, but the opponent plays no push reaction sound; a
		// plain swing then lands again.
		Hit (480, 600);
		Assert.Contains ("sound sound_push", Play.printed);
		Assert.DoesNotContain ("sound sound_take_push", Play.printed);
		Assert.False (Playing (Foe, "block01"));
		Hit (100);
		Assert.True (Health (1) < health);
	}

	[Fact]
	public void TheOpponentPicksCombosThatHitThePlayerAndSwingsItsStickBackAndForth ()
	{
		Play.Start ("PugilStick");
		Fight ();
		AnimationState raise = Foe.GetComponentInChildren<Animation> ()["raiseRight01"];
		float low = 0, high = 0;
		// 65 samples 0.1 seconds apart cover 6.5 seconds; normalizedTime below -0.9 means the
		// raise clip was also played backwards, since the stub's time grows by deltaTime x speed.
		for (int i = 0; i < 65; i++) {
			Play.Do ("wait 0.1");
			low = Math.Min (low, raise.normalizedTime);
			high = Math.Max (high, raise.normalizedTime);
		}
		Assert.True (low < -0.9f && high > 0.9f);
		Assert.True (Health (0) < 100);
	}

	[Fact]
	public void AComboWhoseFirstStepHoldsNoTimeRunsOnToItsLaterSteps ()
	{
		Play.Start ("PugilStick");
		// the opponent blocks for half a second, then swings
		Foe.aiCombos = new Fighter.AICombo[] { new Fighter.AICombo {
			actions = new Fighter.AIAction[] { new Fighter.AIAction { action = Fighter.Action.None, holdButtonTime = 0 },
				new Fighter.AIAction { action = Fighter.Action.Block, holdButtonTime = 0.5f },
				new Fighter.AIAction { action = Fighter.Action.AttackLeft, holdButtonTime = 1.2f } },
			weight = 1, dontPickIfOpponentIs = new Fighter.State [0] } };
		Fight ();
		// Three seconds after Go leave room for the half-second block and the 1.2-second swing to
		// reach the player.
		Play.Do ("wait 3");
		Assert.True (Health (0) < 100);
	}

	[Fact]
	public void KnockoutsGoThroughTheRoundsAndTheThirdStartsTheNextMatchASecondLater ()
	{
		Play.Start ("PugilStick");
		Passive ();
		Fight ();
		// health is private; the opponent is brought down to its last point before each finishing swing
		FieldInfo health = typeof (Fighter).GetField ("healthMeter", BindingFlags.NonPublic | BindingFlags.Instance);
		// One point left, so the next level swing ends the round.
		health.SetValue (Foe, 1);
		Hit (100);
		Assert.Equal (0, Health (1));
		Assert.Equal (1, OpponentDots ());
		Assert.True (Playing (Foe, "knockedOut01"));
		Assert.Contains ("sound sound_knockout", Play.printed);
		// The get-up sound comes between 2.8 and 3 seconds after the knockout check.
		Play.Do ("wait 2.8");
		Assert.DoesNotContain ("sound sound_get_up", Play.printed);
		Play.Do ("wait 0.2");
		Assert.Contains ("sound sound_get_up", Play.printed);
		Assert.True (Playing (Foe, "standUp01"));
		// The round number art shows 2 seconds later, and the Round 2 text a second after that,
		// with full health.
		Play.Do ("wait 2");
		Assert.Contains ("roundNumbersTexture", Play.Screen ());
		Assert.DoesNotContain ("Round 2", Play.Screen ());
		Play.Do ("wait 1");
		Assert.Contains ("\"Round 2\"", Play.Screen ());
		Assert.Equal (100, Health (1));

		health.SetValue (Foe, 1);
		Hit (100);
		// 6.1 seconds carries the knockout through the get-up and into the next round.
		Play.Do ("wait 6.1");
		health.SetValue (Foe, 1);
		Hit (100);
		Assert.Equal (3, OpponentDots ());
		// The next opponent is still missing 0.8 seconds after the third knockout and present by
		// 1.0, with no dots and full health.
		Play.Do ("wait 0.8");
		Assert.Null (GameObject.Find ("Opponent 2"));
		Play.Do ("wait 0.2");
		Assert.NotNull (GameObject.Find ("Opponent 2"));
		Assert.Equal (0, OpponentDots ());
		Assert.Equal (100, Health (1));
	}

	/// <summary>
	/// Shared by the later tests; the same lookup as the local in the knockout test.
	/// </summary>
	static readonly FieldInfo healthMeter = typeof (Fighter).GetField ("healthMeter", BindingFlags.NonPublic | BindingFlags.Instance);

	[Fact]
	public void PauseStopsTheTimerTheFightersAndTheMessageUntilTheNextTouch ()
	{
		Play.Start ("PugilStick");
		Passive ();
		Play.Tap (480, 300);
		Play.Do ("wait 1");
		// A touch at the top centre pauses during the countdown, and i2 stays hidden while paused.
		Play.Tap (480, 20);
		Assert.Contains ("\"Paused\"", Play.Screen ());
		Assert.DoesNotContain ("i2", Play.Screen ());
		Play.Do ("wait 5");
		// a second touch on the button resumes rather than pausing again
		Play.Tap (480, 20);
		// After five paused seconds the countdown resumes on the same number, so paused time did
		// not count.
		Assert.StartsWith ("i2", Play.Screen ());
		Play.Do ("wait 3");

		Play.Do ("touch 100 550", "wait 0.1", "release", "wait 0.2");
		// Pausing mid-swing freezes the whole screen, the Round 1 message included.
		Play.Tap (480, 20);
		string frozen = Play.Screen ();
		Assert.Contains ("\"Round 1\"", frozen);
		Play.Do ("wait 5");
		Assert.Equal (frozen, Play.Screen ());
		// Any touch resumes; the frozen swing then lands for its usual 2 points, and the message
		// clears 2 seconds later.
		Play.Tap (300, 300);
		Play.Do ("wait 1");
		Assert.Equal (98, Health (1));
		Assert.Contains ("\"Round 1\"", Play.Screen ());
		Assert.DoesNotContain ("\"Paused\"", Play.Screen ());
		Play.Do ("wait 2");
		Assert.DoesNotContain ("Round 1", Play.Screen ());
	}

	[Fact]
	public void AFinishedComboShowsThePowerButtonsWhoseTouchHitsForTheComboAmountScaledBySides ()
	{
		Play.Start ("PugilStick");
		Passive ();
		Fight ();
		Hit (100);
		Hit (860);
		Hit (100);
		// The power button is drawn at both x 0 and x 764, each 80 px square at y 355.
		Assert.Contains ("[Triple Strike] at (0, 355, 80, 80)", Play.Screen ());
		Assert.Contains ("[Triple Strike] at (764, 355, 80, 80)", Play.Screen ());
		// the same combo again doubles it
		Hit (860);
		Hit (100);
		Assert.Contains ("[Triple Strike x 2] at (0, 355, 80, 80)", Play.Screen ());
		// Five level swings at 2 points each take 100 to 90.
		Assert.Equal (90, Health (1));
		// both sticks level: a quarter of 10 x 2
		Hit (40, 400);
		Assert.Equal (85, Health (1));
		Assert.DoesNotContain ("Triple Strike", Play.Screen ());
		// a swing that breaks the combo drops a power touch made with it: only the swing hits
		Hit (100);
		Hit (860);
		Hit (100);
		Play.Do ("touch 100 550", "touch 40 400", "wait 0.1", "release", "wait 2");
		// Four level swings at 2 points each take 85 to 77, so the power touch added nothing.
		Assert.Equal (77, Health (1));
	}

	[Fact]
	public void VictorySubmitsTheTimeShowsItInTheRecapAndBragsItOnce ()
	{
		Play.Start ("PugilStick");
		PugilGameState game = GameObject.Find ("Game State").GetComponent<PugilGameState> ();
		foreach (Fighter opponent in game.opponents)
			opponent.aiCombos = new Fighter.AICombo [0];
		Fight ();
		// opponents[knockout / 3] gives 0, 0, 0, 1, 1: three knockouts of the first opponent, then
		// two of the second, and the sixth swing below wins.
		for (int knockout = 0; knockout < 5; knockout++) {
			healthMeter.SetValue (game.opponents[knockout / 3], 1);
			Hit (100);
			Play.Do ("wait 6.1");
		}
		healthMeter.SetValue (game.opponents[1], 1);
		string submitted = Play.Bridge ("touch 100 550", "wait 0.1", "release", "wait 2");
		// The bridge must get exactly one submitScore line: a whole number, a quoted time and a
		// fixed third field.
		System.Text.RegularExpressions.Match score = System.Text.RegularExpressions.Regex.Match (submitted, "^submitScore (\\d+) \"(.+)\" \"523324\"\n$");
		Assert.True (score.Success, submitted);
		string time = score.Groups[2].Value;
		// The quoted time must be TimeFormat of the submitted number, and that same text appears
		// in the recap.
		Assert.Equal (PugilGameState.TimeFormat (int.Parse (score.Groups[1].Value)), time);
		Assert.Contains ("sound sound_victory", Play.printed);
		Play.Do ("wait 5");
		Assert.Contains ("\"Victory!\"", Play.Screen ());
		Assert.Contains ("boxTexture", Play.Screen ());
		Assert.Contains ("\"" + time + "\"", Play.Screen ());
		Assert.DoesNotContain ("pauseTexture", Play.Screen ());

		// (480, 420) is the recap's Brag button; the first brag posts the time, and a second brag
		// sends nothing.
		Assert.StartsWith ("submitToFacebook \"I just beat my opponent in " + time + " in ", Play.Bridge ("touch 480 420", "wait 0.1", "release", "wait 0.1"));
		Assert.Equal ("", Play.Bridge ("touch 480 420", "wait 0.1", "release", "wait 0.1"));
		// (640, 420) is Main Menu in the recap.
		Play.Tap (640, 420);
		Assert.Equal ("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void DefeatShowsDefeatInTheRecapWhoseBragPostsNothingAndPlayAgainReloads ()
	{
		Play.Start ("PugilStick");
		Foe.aiCombos = new Fighter.AICombo[] { new Fighter.AICombo {
			actions = new Fighter.AIAction[] { new Fighter.AIAction { action = Fighter.Action.AttackLeft, holdButtonTime = 1.2f } },
			weight = 1, dontPickIfOpponentIs = new Fighter.State [0] } };
		Fight ();
		Fighter player = GameObject.Find ("Player").GetComponent<Fighter> ();
		for (int knockout = 1; knockout <= 3; knockout++) {
			// At 1 point the player falls to the opponent's left swing within 3 seconds; six more
			// carry it into the next round.
			healthMeter.SetValue (player, 1);
			Play.Do ("wait 3");
			Assert.Equal (knockout, player.KnockedOutCount);
			Play.Do ("wait 6");
		}
		Assert.Contains ("sound sound_defeat", Play.printed);
		Assert.Contains ("\"Defeat!\"", Play.Screen ());
		Assert.Contains ("\"Defeat\"", Play.Screen ());
		// After a defeat Brag sends nothing over the bridge.
		Assert.Equal ("", Play.Bridge ("touch 480 420", "wait 0.1", "release", "wait 0.1"));
		// (320, 420) is Play Again, which reloads the level, so it has been loaded twice.
		Play.Tap (320, 420);
		Assert.Equal ("load PugilStick", Play.printed.FindLast (l => l.StartsWith ("load")));
		Assert.Equal (2, Play.printed.FindAll (l => l == "load PugilStick").Count);
	}
}
