/*
 * Serializable data with no logic: a hint key, scene positions, two zoomer key and position pairs,
 * and four string or enum arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class HintInfo
{
	public string hintKey;

	public Vector3 scenePosition;
	public bool isInsideZoomer;

	public string zoomerKey;
	public Vector3 zoomerScenePosition;
	public string zoomerKey2;
	public Vector3 zoomerScenePosition2;

	/// <summary>
	/// Space(10) only adds a 10-pixel gap in Unity's inspector.
	/// </summary>
	[Space(10)]
	public string[] dependingOn;

	[Space(10)]
	public ItemType[] needItems;

	[Space(10)]
	public JournalItemType[] needJournalNotes;

	[Space(10)]
	public string[] specialStatuses;
}
