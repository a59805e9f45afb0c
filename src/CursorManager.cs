/*
 * Keeps one persistent cursor controller that maps each CursorType to its textures and applies
 * them through Cursor.SetCursor. SetCursor and SetDefaultCursor store the current type and call
 * UpdateCursor, which shows the first texture; Update then steps animated cursors through the
 * rest. UpdateCustomCursor switches between hardware and software rendering and reapplies the
 * pointer cursor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CursorManager : MonoBehaviour {

	private static CursorManager instance;
	private CursorType currentCursorType;
	private CursorInfo currentCursorInfo;

	private bool isAnimated;
	private int frame;
	private int maxFrames;
	public CursorInfo[] cursors;
	bool isHardwareCursor = true;
	CursorMode cursorMode = CursorMode.Auto;

	Dictionary<CursorType, CursorInfo> cursorInfos = new Dictionary<CursorType, CursorInfo> ();

	float lastTime = 0;

	/// <summary>
	/// A second instance destroys its whole GameObject, so the first stays the only one across
	/// scene loads; for duplicate cursorType entries the first listed wins and later ones only log
	/// a warning.
	/// </summary>
	void Awake() {
		if (instance != null) {
			Destroy (this.gameObject);
			return;
		}
		instance = this;

		for (int i = 0; i < cursors.Length; i++)
			if (!cursorInfos.ContainsKey (cursors [i].cursorType))
				cursorInfos.Add (cursors [i].cursorType, cursors [i]);
			else
				Debug.LogWarning ("CURSOR ALREADY DEFINED " + cursors [i].cursorType);

		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		SetCursor (currentCursorType);
	}

	void Update () {
		// Each frame lasts animationLength / maxFrames seconds: 1.0 s over 4 textures changes the
		// texture every 0.25 s, and frame wraps from 3 back to 0. maxFrames is at least 1 here,
		// since isAnimated is only set after the texture count check.
		if (isAnimated && lastTime + currentCursorInfo.animationLength / maxFrames < Time.time) {
			Cursor.SetCursor (currentCursorInfo.textures [frame], currentCursorInfo.hotSpot, cursorMode);
			frame++;
			frame %= maxFrames;
			lastTime = Time.time;
		}
	}

	public static CursorManager Instance {
		get {
			return instance;
		}
	}

	[Serializable]
	public class CursorInfo
	{
		public CursorType cursorType;
		public Texture2D[] textures;
		public Vector2 hotSpot;

		public bool isAnimated = false;
		public float animationLength = 1.0f;         //seconds
	}


	public void SetCursor(CursorType cursorType) {
		currentCursorType = cursorType;
		UpdateCursor ();
	}

	public void SetDefaultCursor()
	{
		currentCursorType = CursorType.POINTER;
		UpdateCursor ();
	}

	void UpdateCursor() {
		currentCursorInfo = null;
		cursorInfos.TryGetValue (currentCursorType, out currentCursorInfo);

		if (currentCursorInfo==null) {
			isAnimated = false;
			Debug.LogWarning ("UNKNOWN CURSOR TYPE " + currentCursorType);
			return;
		}
		if (currentCursorInfo.textures == null || currentCursorInfo.textures.Length < 1) {
			isAnimated = false;
			Debug.LogWarning ("NO TEXTURES FOR CURSOR TYPE " + currentCursorType);
			return;
		}

		isAnimated = currentCursorInfo.isAnimated;
		Cursor.SetCursor (currentCursorInfo.textures [0], currentCursorInfo.hotSpot, cursorMode);
		if (isAnimated) {
			maxFrames = currentCursorInfo.textures.Length;
			frame = 0;
		}
	}

	public void UpdateCustomCursor(){
		isHardwareCursor = Options.hardwareCursor;
		Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
		if(isHardwareCursor){
			cursorMode = CursorMode.Auto;
		}else{
			cursorMode = CursorMode.ForceSoftware;
		}
		SetDefaultCursor();
	}
}
