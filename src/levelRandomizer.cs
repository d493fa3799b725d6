/*
 * Builds an endless side-scrolling level by recycling a fixed set of Transforms rather than
 * creating objects at runtime. Ground pieces, trees, background, props, foreground and far
 * backdrop pieces are each moved ahead once they fall a set distance behind the player. Start
 * fills pieceObjects, randomTrees and randomProps, which Update indexes, so it must run first.
 * Rerandomize reshuffles the ground after the flat and tutorial lead-in and resets the scenery
 * through ReBG. Update also tracks the player's x against two tutorial markers, and OnGUI draws a
 * flickering or steady hint from OCUI for the current stage.
 */
using UnityEngine;

public class LevelRandomizer : MonoBehaviour
{
	const float treeGround = -5.0f;
	const float treeVariation = 1.0f;
	
	public Transform player;

	/// <summary>
	/// RandomizeLevel copies this slot by slot, so it needs at least startFlatCount +
	/// tutorialPieces + pieces.Length * numberPerPiece entries.
	/// </summary>
	public Transform[] pieceObjectsB;
	public int startFlatCount = 5;
	public int tutorialPieces = 6;
	private int[] pieceArray;
	private Transform[] pieceObjects;
	/// <summary>
	/// Equal to pieces.Length: this many recycled ground pieces are collected before they are laid
	/// out again together.
	/// </summary>
	private int numberToHoldBeforeReuse;
	private Transform[] holdingObjects;
	private int[] holdingShuffle;
	public Transform[] pieces;
	/// <summary>
	/// Running x for the next ground piece; each placement advances it by twice the piece's
	/// GetPieceXOffset value.
	/// </summary>
	private float pieceXOffset;
	const float pieceXStart = -6.0f;
	private int numberPerPiece = 5;
	/// <summary>
	/// Cursor over the shuffled ground range only, so Update never moves the flat and tutorial
	/// pieces.
	/// </summary>
	private int reuseIndex;

	private float treeX;
	public Transform[] trees;
	private Transform[] randomTrees;
	private int treeCount = 10;
	private int reuseTreeIndex;

	public Transform[] bgPieces;
	private Vector3[] bgPositions;
	private int reuseBGIndex;
	
	const float treemedian = 45.0f;
	const float treeoffset = 15.0f;
	const float propmedian = 70.0f;
	const float propoffset = 10.0f;
	private float propX;
	public Transform[] props;
	private Transform[] randomProps;
	private int propCount = 10;
	private int reusePropIndex;

	public Transform[] fgPieces;
	private Vector3[] fgPositions;
	private int reuseFGIndex;
	private float fgXOffset;
	
	public Transform[] bbPieces;
	private Vector3[] bbPositions;
	private int reuseBBIndex;
	
	/// <summary>
	/// Update compares the player's x with each marker, using a margin of tutorialSize before and
	/// after it.
	/// </summary>
	private float tutorialMarker1 = 26.01430f;
	private float tutorialMarker2 = 69.30163f;
	const float tutorialPrep = 10f;
	const float tutorialSize = 10f;
	/// <summary>
	/// Once Cleared is reached, Update stops re-evaluating stages, and Rerandomize resets only the
	/// stages below Cleared.
	/// </summary>
	enum TutorialState { None, Prepped1, Part1, Middle, Prepped2, Part2, Cleared };
	TutorialState tState;
	enum TutorialSubState { FlickerOn1, FlickerOff1, FlickerOn2, FlickerOff2, FlickerOnFinal, FlickerOnPulse };
	TutorialSubState tSubState;
	float tSubStateTimer;
	public Texture OCUI;
	
	const float targetScreenWidth = 960.0f;
	const float targetScreenHeight = 640.0f;
	
	// Use this for initialization
	public void Start()
	{
		pieceXOffset = pieceXStart;
		
		// Recycling starts past the fixed lead-in of flat and tutorial slots.
		reuseIndex = startFlatCount + tutorialPieces;
		reuseTreeIndex = 0;
		reuseBGIndex = 0;
		reusePropIndex = 0;
		reuseFGIndex = 0;
		reuseBBIndex = 0;

		// With the defaults (5 flat, 6 tutorial, 5 per entry) and 3 entries in pieces, this is 5 +
		// 6 + 15 = 26 slots.
		pieceArray = new int[startFlatCount + tutorialPieces + pieces.Length * numberPerPiece];
		pieceObjects = new Transform[startFlatCount + tutorialPieces + pieces.Length * numberPerPiece];

		for(int j = 0; j < pieces.Length * numberPerPiece; ++j)
		{
			pieceObjects[j] = null;
		}
		
		for(int j = 0; j < startFlatCount; ++j)
		{
			pieceArray[j] = 0;
		}
		
		// These six writes need tutorialPieces to be at least 6; Rerandomize overwrites only the
		// entries after them.
		pieceArray[startFlatCount] = 8;
		pieceArray[startFlatCount+1] = 0;
		pieceArray[startFlatCount+2] = 0;
		pieceArray[startFlatCount+3] = 8;
		pieceArray[startFlatCount+4] = 0;
		pieceArray[startFlatCount+5] = 0;
				
		for(int j = 0; j < pieces.Length; ++j)
		{		
			for(int i = 0; i < numberPerPiece; ++i)
			{
				pieceArray[startFlatCount + tutorialPieces + (j * numberPerPiece + i)] = 0;
			}
		}
		
		// Must follow allocation, since RandomizeLevel fills pieceObjects element by element.
		RandomizeLevel();
		
		numberToHoldBeforeReuse = pieces.Length;
		holdingObjects = new Transform[numberToHoldBeforeReuse];
		holdingShuffle = new int[numberToHoldBeforeReuse];
		
		for(int i = 0; i < numberToHoldBeforeReuse; ++i)
		{
			holdingObjects[i] = null;
			holdingShuffle[i] = 0;
		}
		
		// ReBG, reached through Rerandomize at the end of Start, resets treeX and places the trees
		// itself.
		treeX = -20f;
		
		MakeTrees();
		
		// Starting positions of the background, foreground and backdrop are captured so that ReBG
		// can restore them on each rerandomize.
		bgPositions = new Vector3[bgPieces.Length];
		for (int w = 0; w < bgPieces.Length; ++w)
			bgPositions[w] = bgPieces[w].position;
		
		propX = 0;
		
		MakeProps();
		
		fgXOffset = 80.0f;
		
		fgPositions = new Vector3[fgPieces.Length];
		for (int w = 0; w < fgPieces.Length; ++w)
			fgPositions[w] = fgPieces[w].position;
		
		bbPositions = new Vector3[bbPieces.Length];
		for (int w = 0; w < bbPieces.Length; ++w)
			bbPositions[w] = bbPieces[w].position;
		
		tState = TutorialState.None;
		tSubState = TutorialSubState.FlickerOn1;
		tSubStateTimer = 0.0f;
		
		// Stays last because it reads holdingObjects and the captured positions set up above.
		Rerandomize();
	}
	
	/// <summary>
	/// Acts only on a real change of stage. Entering either prep stage restarts the flicker at
	/// FlickerOn1 with the timer at 0, and repeated per-frame calls with the same stage leave the
	/// timer running.
	/// </summary>
	void setTutorialState(TutorialState state)
	{
		if (tState != state) {
			tState = state;

			if (state == TutorialState.Prepped2 ||
			    state == TutorialState.Prepped1) {
				tSubStateTimer = 0.0f;
				tSubState = TutorialSubState.FlickerOn1;

			}
		}
	}
	
	// Update is called once per frame
	public void Update()
	{
		// The furthest threshold is checked first. With tutorialSize 10, x = 30 is past
		// tutorialMarker1 but not past it plus 10, so the stage becomes Part1. Left of
		// tutorialMarker1 - 10, no stage is set and the current one is kept.
		if (tState != TutorialState.Cleared) {
			if (player.position.x > (tutorialMarker2 + tutorialSize)) {
				setTutorialState(TutorialState.Cleared);
			} else if (player.position.x > (tutorialMarker2)) {
				setTutorialState(TutorialState.Part2);
			} else {
				if (player.position.x > (tutorialMarker2 - tutorialSize)) {
					setTutorialState(TutorialState.Prepped2);
				} else {
					if (player.position.x > (tutorialMarker1 + tutorialSize)) {
						setTutorialState(TutorialState.Middle);
					} else {
						if (player.position.x > (tutorialMarker1)) {
							setTutorialState(TutorialState.Part1);
						} else {
							if (player.position.x > (tutorialMarker1 - tutorialSize)) {
								setTutorialState(TutorialState.Prepped1);
							}
						}
					}
				}
			}
			if (tState == TutorialState.Prepped2 ||
			    tState == TutorialState.Prepped1) {
				// The hint is on until 0.1 s, off until 0.2 s, on until 0.3 s and off until 0.4 s,
				// then stays on.
				tSubStateTimer = tSubStateTimer + Time.deltaTime;
				if (tSubStateTimer > 0.1f &&
				    tSubStateTimer <= 0.2f) {
					tSubState = TutorialSubState.FlickerOff1;
				} else if (tSubStateTimer > 0.2f &&
				           tSubStateTimer <= 0.3f) {
					tSubState = TutorialSubState.FlickerOn2;
				} else if (tSubStateTimer > 0.3f &&
				           tSubStateTimer <= 0.4f) {
					tSubState = TutorialSubState.FlickerOff2;
				} else if (tSubStateTimer > 0.4f) {
					tSubState = TutorialSubState.FlickerOnFinal;
				}
			}
		}
		
		// Wraps back to the first shuffled slot, never into the lead-in.
		if(reuseIndex >= (startFlatCount + tutorialPieces + pieces.Length * numberPerPiece))
		{
			reuseIndex = (startFlatCount + tutorialPieces);
		}
		
		// A piece more than 50 units behind the player is recycled. At most one piece is handled
		// per frame, because the cursor advances only on a hit.
		if(pieceObjects[reuseIndex].position.x < player.position.x - 50f)
		{
			bool store = false;
			// Parks the piece in the first empty holding slot; store becomes true only when that
			// slot is the last one, meaning the buffer has just filled.
			for(int i = 0; i < numberToHoldBeforeReuse; ++i)
			{
				if(holdingObjects[i] == null)
				{
					holdingObjects[i] = pieceObjects[reuseIndex];
					if(i == numberToHoldBeforeReuse - 1)
						store = true;
					break;
				}
			}
			
			// Until the buffer fills, parked pieces keep their old positions.
			if(store)
			{
				// The slot order is swap-shuffled so that the held pieces are laid out in a random
				// sequence.
				for(int i = 0; i < numberToHoldBeforeReuse; ++i)
					holdingShuffle[i] = i;
				
				for(int i = 0; i < numberToHoldBeforeReuse; ++i)
				{
					int 	randIndex = Random.Range(0, numberToHoldBeforeReuse);
					
					int temp = holdingShuffle[i];
					holdingShuffle[i] = holdingShuffle[randIndex];
					holdingShuffle[randIndex] = temp;
				}
				
				// Each held piece goes to pieceXOffset, which then advances by twice that piece's
				// value, and its slot is emptied so collecting starts over.
				for(int i = 0; i < numberToHoldBeforeReuse; ++i)
				{
					Vector3 pos =  holdingObjects[holdingShuffle[i]].position;
					
					pos.x = pieceXOffset;
					
					holdingObjects[holdingShuffle[i]].position = pos;
					
					pieceXOffset = pieceXOffset + (GetPieceXOffset(holdingObjects[holdingShuffle[i]]) * 2);
					
					holdingObjects[holdingShuffle[i]] = null;
				}
			}
			reuseIndex++;
		}
		
		if(reuseTreeIndex >= treeCount)
		{
			reuseTreeIndex = 0;
		}
		
		// A tree 50 units behind jumps to treeX, with y within treeVariation of treeGround and z
		// between 30 and 60.
		if(randomTrees[reuseTreeIndex].position.x < player.position.x - 50)
		{
			Vector3 pos = new Vector3(treeX, Random.Range(treeGround - treeVariation, treeGround + treeVariation), Random.Range(treemedian - treeoffset, treemedian + treeoffset));
			
			randomTrees[reuseTreeIndex].position = pos;
			
			treeX = treeX + Random.Range(10f, 50f);
			
			
			reuseTreeIndex++;
		}
		
		if(reuseBGIndex >= bgPieces.Length)
		{
			reuseBGIndex = 0;
		}
		
		// A background piece 30 units behind moves a fixed 120 units forward and keeps its y and
		// z.
		if(bgPieces[reuseBGIndex].position.x < player.position.x - 30f)
		{
			Vector3 	pos = bgPieces[reuseBGIndex].position;
			pos.x = pos.x + 100f + 20.0f;
			
			bgPieces[reuseBGIndex].position = pos;
			
			reuseBGIndex++;
		}
		
		if(reusePropIndex >= propCount)
		{
			reusePropIndex = 0;
		}
		
		// Props land between z 60 and 80, with x gaps of 50 to 80.
		if(randomProps[reusePropIndex].position.x < player.position.x - 50)
		{
			Vector3 pos = new Vector3(propX, Random.Range(-2f, -2.5f), Random.Range(propmedian - propoffset, propmedian + propoffset));
			
			randomProps[reusePropIndex].position = pos;
			
			propX = propX + Random.Range(50f, 80f);
			
			
			reusePropIndex++;
		}
		
		if(reuseFGIndex >= fgPieces.Length)
		{
			reuseFGIndex = 0;
		}
		
		// Foreground pieces go to a running fgXOffset that starts at 80 and grows by 30 to 60 on
		// each reuse, not by a fixed step.
		if(fgPieces[reuseFGIndex].position.x < player.position.x - 30f)
		{
			fgXOffset = fgXOffset + Random.Range(30f, 60f);
			Vector3 	pos = fgPieces[reuseFGIndex].position;
			pos.x = fgXOffset;
			
			fgPieces[reuseFGIndex].position = pos;
			
			reuseFGIndex++;
		}
		
		if(reuseBBIndex >= bbPieces.Length)
		{
			reuseBBIndex = 0;
		}
		
		// The far backdrop uses a wider margin: a piece 350 units behind jumps 600 units past its
		// own position.
		if(bbPieces[reuseBBIndex].position.x < player.position.x - 350f)
		{
			Vector3 	pos = bbPieces[reuseBBIndex].position;
			pos.x = pos.x + 600f;
			
			bbPieces[reuseBBIndex].position = pos;
			
			reuseBBIndex++;
		}
	}
	
	/// <summary>
	/// Takes the first treeCount entries of trees, so trees needs at least 10, and scales each
	/// uniformly. Random.Range with int bounds excludes the upper one, so the scale is 14 to 19.
	/// Positions are set later in ReBG.
	/// </summary>
	void MakeTrees()
	{		
		randomTrees = new Transform[treeCount];
				
		for(int i = 0; i < treeCount; ++i)
		{
			randomTrees[i] = trees[i];
			
			treeX = treeX + Random.Range(10f, 50f);
			
			float rand = Random.Range(14, 20);
			Vector3 scale = new Vector3(rand, rand, rand);
			
			randomTrees[i].localScale = scale;
		}
	}
	
	/// <summary>
	/// Resets each scenery layer and its reuse cursor. Trees and props get fresh random positions
	/// starting at x -20 and x 0, while the other layers return to the positions captured in Start.
	/// pos is shared by both loops, and each loop writes all three components.
	/// </summary>
	void ReBG()
	{
		reuseTreeIndex = 0;
		treeX = -20f;

		Vector3 pos = new Vector3();
		for (int i = 0; i < treeCount; ++i)
		{
			pos.x = treeX;
			pos.y = Random.Range(treeGround - treeVariation, treeGround + treeVariation);
			pos.z = Random.Range(treemedian - treeoffset, treemedian + treeoffset);
			randomTrees[i].position = pos;
			treeX = treeX + Random.Range(10f, 50f);
		}
		
		reuseBGIndex = 0;
		for (int i = 0; i < bgPieces.Length; ++i)
		{
			bgPieces[i].position = bgPositions[i];
		}
		
		reusePropIndex = 0;
		propX = 0;
		
		for (int i = 0; i < propCount; ++i)
		{
			pos.x = propX;
			pos.y = Random.Range(-2f, -2.5f);
			pos.z = Random.Range(propmedian - propoffset, propmedian + propoffset);
			randomProps[i].position = pos;
			propX = propX + Random.Range(50f, 80f);
		}
		
		reuseFGIndex = 0;
		for (int i = 0; i < fgPieces.Length; ++i)
		{
			fgPieces[i].position = fgPositions[i];
		}
		fgXOffset = 80.0f;
		
		reuseBBIndex = 0;
		for (int i = 0; i < bbPieces.Length; ++i)
		{
			bbPieces[i].position = bbPositions[i];
		}
	}
	
	/// <summary>
	/// Takes the first propCount props. The x advance here is discarded, because ReBG resets propX
	/// to 0 before placing them.
	/// </summary>
	void MakeProps()
	{		
		randomProps = new Transform[propCount];
		
		for(int i = 0; i < propCount; ++i)
		{
			randomProps[i] = props[i];
			
			propX = propX + Random.Range(50f, 80f);
		}
	}
	
	/// <summary>
	/// Swaps pieceArray entries randomly within the shuffled range and rewinds the ground cursor;
	/// the lead-in entries stay as they are.
	/// </summary>
	void Shuffle()
	{		
		reuseIndex = (startFlatCount + tutorialPieces);
		
		for(int i = startFlatCount + tutorialPieces; i < startFlatCount + tutorialPieces + pieces.Length * numberPerPiece; ++i)
		{
			int r = Random.Range(startFlatCount + tutorialPieces, startFlatCount + tutorialPieces + pieces.Length * numberPerPiece);
			
			int temp = pieceArray[i];
			pieceArray[i] = pieceArray[r];
			pieceArray[r] = temp;
		}
	}
	
	/// <summary>
	/// pieceObjects ends up referring to the same Transforms as pieceObjectsB, not to copies.
	/// </summary>
	public void RandomizeLevel()
	{
		for(int i = 0; i < startFlatCount + tutorialPieces + pieces.Length * numberPerPiece; ++i)
		{
			pieceObjects[i] = pieceObjectsB[i];
		}
	}
	
	/// <summary>
	/// Chooses a per-piece value by name prefix; callers double it, so it acts as half a piece's
	/// spacing. A name with none of these prefixes gives 100, which places the next piece 200 units
	/// on.
	/// </summary>
	private float GetPieceXOffset(Transform t)
	{		
		if(t.gameObject.name.StartsWith("Clone0_"))
		{
			return 3.20143f;
		}		
		else if(t.gameObject.name.StartsWith("Clone1_"))
		{
			return 10.10571f;
		}
		else if(t.gameObject.name.StartsWith("Clone2_"))
		{
			return 9.651779f;
		}
		else if(t.gameObject.name.StartsWith("Clone3_"))
		{
			return 16.37203f;
		}
		else if(t.gameObject.name.StartsWith("Clone4_"))
		{
			return 18.44691f;
		}
		else if(t.gameObject.name.StartsWith("Clone5_"))
		{
			return 16.20081f;
		}
		else if(t.gameObject.name.StartsWith("Clone6_"))
		{
			return 13.67664f;
		}
		else if(t.gameObject.name.StartsWith("Clone7_"))
		{
			return 15.9613f;
		}
		else if(t.gameObject.name.StartsWith("Clone8_"))
		{
			return 15.24078f;
		}
		else if(t.gameObject.name.StartsWith("Clone9_"))
		{
			return 18.26508f;
		}
		else if(t.gameObject.name.StartsWith("Clone10_"))
		{
			return 14.47784f;
		}
		
		return 100.0f;
	}
	
	/// <summary>
	/// Keeps a Cleared tutorial cleared but returns unfinished progress to None, drops any held
	/// pieces, and permutes the shuffled range of pieceObjects.
	/// </summary>
	public void Rerandomize()
	{
		if (tState < TutorialState.Cleared) {
			tState = TutorialState.None;
		}
		
		reuseIndex = startFlatCount + tutorialPieces;
		
		for(int i = 0; i < numberToHoldBeforeReuse; ++i)
		{
			holdingObjects[i] = null;
			holdingShuffle[i] = 0;
		}		
		
		for(int i = startFlatCount + tutorialPieces; i < startFlatCount + tutorialPieces + pieces.Length * numberPerPiece; ++i)
		{
			// Identity permutation: with the defaults and 3 pieces, slots 11 to 25 hold 11 to 25.
			pieceArray[i] = i;
		}
		
		for(int i = startFlatCount + tutorialPieces; i < startFlatCount + tutorialPieces + pieces.Length * numberPerPiece; ++i)
		{
			int r = Random.Range(startFlatCount + tutorialPieces, startFlatCount + tutorialPieces + pieces.Length * numberPerPiece);
			
			int temp = pieceArray[i];
			pieceArray[i] = pieceArray[r];
			pieceArray[r] = temp;
		}
		
		// Each slot swaps with the slot pieceArray names, so pieceObjects stays a rearrangement of
		// the same Transforms.
		for(int i = startFlatCount + tutorialPieces; i < startFlatCount + tutorialPieces + pieces.Length * numberPerPiece; ++i)
		{
			Transform temp = pieceObjects[i];
			pieceObjects[i] = pieceObjects[pieceArray[i]];
			pieceObjects[pieceArray[i]] = temp;
		}
		
		pieceXOffset = pieceXStart;
		
		Vector3 	rot = new Vector3(0f, 270, 0f);
		
		Shuffle();
		
		// Lays every piece end to end from x -6, lead-in included, at y = z = 0 and a yaw of 270.
		// Example: a Clone0_ piece at -6 moves the next one to -6 + 2 × 3.20143 = 0.40286.
		for(int i = 0; i < startFlatCount + tutorialPieces + pieces.Length * numberPerPiece; ++i)
		{
			Vector3 	pos = pieceObjects[i].position;
			pos.x = pieceXOffset;
			pos.y = 0.0f;
			pos.z = 0.0f;
			
			pieceObjects[i].position = pos;
			
			pieceObjects[i].eulerAngles = rot;
			
			pieceXOffset += (GetPieceXOffset(pieceObjects[i]) * 2);
		}
		
		// Resets the scenery to go with the fresh ground layout.
		ReBG();
	}
	
	/// <summary>
	/// Converts pixels on a square texture of imageSize into 0..1 coordinates; with 512, (0, 430,
	/// 268, 82) becomes about (0, 0.84, 0.52, 0.16).
	/// </summary>
	private Rect ToUVRect(Rect pixelRect, int imageSize) {
		float uvspaceRatio = 1.0f / imageSize;
		return new Rect(pixelRect.x * uvspaceRatio,
		                pixelRect.y * uvspaceRatio,
		                pixelRect.width * uvspaceRatio,
		                pixelRect.height * uvspaceRatio);
	}
	
	public void OnGUI()
	{
		// player must have an OCPlayerController on itself or a child; nothing is drawn while the
		// player is recapped.
		OCPlayerController playerController = player.gameObject.GetComponentInChildren<OCPlayerController>();
		if (playerController.IsRecapped()) {
			return;
		}
		Color tintColor1 = new Color(0.5f, 0.5f, 0.5f, 0.4f);

		// OnGUI also runs for layout and input events, so drawing is limited to the repaint pass.
		if (Event.current.type == EventType.Repaint) {
			// Prep stages draw only on the flicker-on steps. The matching Part stage draws the
			// same region steadily, slightly larger and raised by 2.5/320 of the screen height.
			if (tState == TutorialState.Prepped1) {
				if (tSubState == TutorialSubState.FlickerOn1 ||
				    tSubState == TutorialSubState.FlickerOn2 ||
				    tSubState == TutorialSubState.FlickerOnFinal) {
					// Sizes are set for a 480 × 320 layout and scaled to the screen: 134/480 of
					// the width, centred by a 67/480 offset, one sixth of the height above the
					// bottom.
					Graphics.DrawTexture(new Rect(Screen.width / 2 + -Screen.width * (67.0f/480.0f),
					                              Screen.height - Screen.height / 6,
					                              Screen.width * (134.0f/480.0f),
					                              Screen.height * (41.0f/320.0f)),
					                     OCUI,
					                     ToUVRect(new Rect(0, 430, 268, 82), 512),
					                     0, 0, 0, 0, tintColor1);
				}
			}
			if (tState == TutorialState.Part1) {
				Graphics.DrawTexture(new Rect(Screen.width / 2 + -Screen.width * (69.5f/480.0f),
				                              Screen.height - Screen.height / 6 - (2.5f/320.0f * Screen.height),
				                              Screen.width * (139.0f/480.0f),
				                              Screen.height * (46.0f/320.0f)),
				                     OCUI,
				                     ToUVRect(new Rect(0, 430, 268, 82), 512),
				                     0, 0, 0, 0, tintColor1);
			}
			// The second tutorial uses the 280-wide region starting at pixel row 337 instead of
			// the first tutorial's region at row 430.
			if (tState == TutorialState.Prepped2) {
				if (tSubState == TutorialSubState.FlickerOn1 ||
				    tSubState == TutorialSubState.FlickerOn2 ||
				    tSubState == TutorialSubState.FlickerOnFinal) {
					Graphics.DrawTexture(new Rect(Screen.width / 2 + -Screen.width * (70.0f/480.0f),
					                              Screen.height - Screen.height / 6,
					                              Screen.width * (140.0f/480.0f),
					                              Screen.height * (41.0f/320.0f)),
					                     OCUI,
					                     ToUVRect(new Rect(0, 337, 280, 82), 512),
					                     0, 0, 0, 0, tintColor1);
				}
			}
			if (tState == TutorialState.Part2) {
				Graphics.DrawTexture(new Rect(Screen.width / 2 + -Screen.width * (72.5f/480.0f),
				                              Screen.height - Screen.height / 6 - (2.5f/320.0f * Screen.height),
				                              Screen.width * (145f/480.0f),
				                              Screen.height * (46f/320.0f)),
				                     OCUI,
				                     ToUVRect(new Rect(0, 337, 280, 82), 512),
				                     0, 0, 0, 0, tintColor1);
			}
		}
	}
}
