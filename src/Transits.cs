/*
 * One serializable transition entry; MultiAnimInfo reads only Property, looking for "hits".
 */
using System;
using UnityEngine;
[Serializable]
public class Transits
{
	public string Property;
	public int Value;
	public string parameter;
}
