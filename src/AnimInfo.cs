/*
 * One serializable table row for MultiAnimInfo: the state hash, side index, limb method name,
 * normalized hit window and transitions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class AnimInfo
{
	public string StateName;
	public int StateNameHash;
	public int side;
	public string konech;
	public float starthit;
	public float endhit;
	public List<Transits> transist = new List<Transits>();
}
