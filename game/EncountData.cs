/*
 * Empty class holding no data or behaviour beyond its constructor.
 */
using UnityEngine;

public class EncountData
{
	public EncountData()
	{
	}
}
