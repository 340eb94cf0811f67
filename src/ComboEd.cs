/*
 * One queued combo step: an Animator integer parameter name and its value.
 */
using System;
using UnityEngine;
[Serializable]
public class ComboEd
{
	public string Property;
	public int Value;
}
