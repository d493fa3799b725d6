// The pugil stick fight: the game state with its menus, the player, two AI opponents (asleep until
// their match), the camera that levels with the tilt, and each fighter's hit numbers and particles.
using UnityEngine;

public static class PugilStickScene
{
	public static void Build ()
	{
		GameObject state = Scene.Object ("Game State");
		state.AddComponent<AudioSource> ();
		// Before the game state: ShowHelp's Start clears the timer that the game state's Start sets.
		Scene.Add<ShowHelp> (state);
		PugilGameState game = Scene.Add<PugilGameState> (state);
		Scene.Add<PopupMessage> (state);
		// The end of the help enables the countdown.
		Scene.Add<CountdownMenu> (state).enabled = false;
		Scene.Add<RoundPopup> (state);
		Scene.Add<PauseMenu> (Scene.Object ("Pause Menu", state.transform));
		Scene.Add<RecapMenu> (Scene.Object ("Recap Menu", state.transform));

		Fighter player = AddFighter ("Player", "Player", Vector3.zero, 0);
		player.comboActions = new Fighter.ComboAction[] {
			new Fighter.ComboAction { sequence = new Fighter.Action[] { Fighter.Action.AttackLeft, Fighter.Action.AttackRight, Fighter.Action.AttackLeft },
				amount = 10, buttonContent = new GUIContent ("Triple Strike") }
		};
		player.leftHitNumber = Number (player, "Left Hit Number", 130, 140);
		player.rightHitNumber = Number (player, "Right Hit Number", 315, 140);

		// Each opponent swings within every combo it picks: a plain double, or after a block or a push.
		Fighter.AICombo[] combos = new Fighter.AICombo[] {
			AI (2, Fighter.Action.AttackLeft, Fighter.Action.AttackRight),
			AI (1, Fighter.Action.Block, Fighter.Action.AttackRight),
			AI (1, Fighter.Action.Push, Fighter.Action.AttackLeft)
		};
		Fighter[] opponents = new Fighter [2];
		for (int i = 0; i < opponents.Length; i++) {
			Fighter opponent = opponents[i] = AddFighter ("Opponent " + (i + 1), null, new Vector3 (0, 0, 1.5f), 180);
			opponent.aiCombos = combos;
			opponent.leftHitNumber = Number (opponent, "Left Hit Number", 175, 90);
			opponent.rightHitNumber = Number (opponent, "Right Hit Number", 270, 90);
			opponent.gameObject.SetActiveRecursively (false);
		}
		opponents[0].aiStickBehavior = Fighter.AIStickBehavior.BackAndForth;
		opponents[1].aiStickBehavior = Fighter.AIStickBehavior.MatchOpponentWhenNotAttacking;
		game.opponents = opponents;
		// The player's bars and dots show the opponent from the first frame.
		player.opponent = opponents[0];

		GameObject eye = Scene.Object ("Main Camera", null, "MainCamera");
		eye.AddComponent<Camera> ();
		Scene.Add<KeepLevelWithTilt> (eye).lookAt = opponents[0].transform;
		eye.transform.position = new Vector3 (0, 1.6f, -2.5f);
	}

	// A fighter with its model's clips and hand bones, its sounds and its particle systems.
	static Fighter AddFighter (string name, string tag, Vector3 position, float turn)
	{
		GameObject o = Scene.Object (name, null, tag);
		o.AddComponent<AudioSource> ();
		Fighter fighter = Scene.Add<Fighter> (o);
		GameObject hero = Scene.Object ("pugil_hero", o.transform);
		Scene.Clips (hero, "idle01", "attackLeft01", "attackRight01", "block01", "push01", "knockedOut01", "standUp01",
			"raiseLeft01", "raiseRight01", "takeHitLeftBody01", "takeHitLeftHead01", "takeHitRightBody01", "takeHitRightHead01",
			"takeHitBigLeftBody01", "takeHitBigLeftHead01", "takeHitBigRightBody01", "takeHitBigRightHead01", "takePush01");
		foreach (string side in new string[] { "L", "R" }) {
			Transform t = o.transform;
			foreach (string bone in string.Format ("pugil_hero/PugilRanger03a [PugilRanger]/COB/spine1/spine2/spine3/shoulder_{0}/arm_{0}/forearm_{0}/wrist_{0}/hand_{0}/fingers_{0}", side).Split ('/'))
				t = t.Find (bone) ?? Scene.Object (bone, t).transform;
		}
		GameObject sounds = Scene.Object ("Hit Sounds", o.transform);
		sounds.AddComponent<AudioSource> ();
		fighter.hitSoundsObject = sounds.transform;
		fighter.hitParticleSystem = Particles (o, "Hit Particles", 1);
		fighter.smokeParticleSystem = Particles (o, "Smoke Particles", 3);
		o.transform.position = position;
		o.transform.rotation = Quaternion.Euler (0, turn, 0);
		return fighter;
	}

	// A pool of particles, as many as one hit takes; each fades out in half a second and goes back.
	static BasicParticleSystem Particles (GameObject fighter, string name, int count)
	{
		BasicParticleSystem system = Scene.Add<BasicParticleSystem> (Scene.Object (name, fighter.transform));
		system.hidePos = new Vector3 (1000, 0, 0);
		system.particles = new BasicParticle [count];
		for (int i = 0; i < count; i++) {
			GameObject particle = Scene.Object (name + " " + (i + 1), system.transform);
			particle.AddComponent<MeshRenderer> ();
			system.particles[i] = Scene.Add<BasicParticle> (particle);
			system.particles[i].fadeVelocity = 2;
		}
		return system;
	}

	// A floating number above the fighter's left or right side, in the 480 x 320 layout it doubles.
	static HitNumber Number (Fighter fighter, string name, float x, float y)
	{
		HitNumber number = Scene.Add<HitNumber> (Scene.Object (name, fighter.transform));
		number.basePosition = new Rect (x, y, 35, 28);
		number.speed = new Vector2 (0, -1);
		return number;
	}

	// A weighted AI combo of two actions, each held a little longer than a swing.
	static Fighter.AICombo AI (int weight, Fighter.Action first, Fighter.Action then)
	{
		return new Fighter.AICombo {
			actions = new Fighter.AIAction[] {
				new Fighter.AIAction { action = first, holdButtonTime = 1.2f },
				new Fighter.AIAction { action = then, holdButtonTime = 1.2f } },
			weight = weight,
			dontPickIfOpponentIs = new Fighter.State [0]
		};
	}
}
