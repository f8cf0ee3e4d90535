/*
 * Serializable record of a GameObject with a position, scale, normal and use-normal flag.
 */
using UnityEngine;
using System;

[ System.Serializable ]
public class GeoPainterPoint {
	public GameObject go;
	public Vector3 pos;
	public Vector3 scale;
	public Vector3 normal;
	public bool useNormal;
}
