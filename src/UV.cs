/*
 * Builds planar UV coordinates for flat meshes and chains them across neighbouring planes.
 * PlanarMap projects each vertex onto two axes lying in the plane of the first triangle, then
 * applies scale, name-based and settings flips, swap, rotation, offset and optional normalization.
 * UpdateUVs writes that result to the shared mesh's uv and a normalized copy to uv2. ContinueUVs
 * walks an ordered array of planes: each one takes a copy of its predecessor's settings, gets
 * rotate and flip changes from a table keyed by the two planes' names, and has its offset shifted
 * so that one of its UV corners meets a corner of the previous plane. The remaining helpers handle
 * extents, rotation, normalization and hide flags.
 */
using UnityEngine;
using System;

[ System.Serializable ]
public class UV {

	[ System.Serializable ]
	public enum Orientation {
		UP,
		RIGHT,
		LEFT,
		DOWN,
		SAME,
		NONE
	};

	[ System.Serializable ]
	public enum ProjectionAxis {
		PLANAR_X,
		PLANAR_Y,
		PLANAR_Z,
		AUTO
	};

	[ System.Serializable ]
	public enum UVChannel {
		UV,
		UV2
	};

	public UV() {}

	
	/// <summary>
	/// Writes to the shared mesh, so every object using that mesh gets the new UVs.
	/// </summary>
	public static void UpdateUVs ( GameObject go , UVSettings uvSettings ) {
		Mesh m = go.GetComponent < MeshFilter > ().sharedMesh;
		m.uv = PlanarMap ( go , uvSettings );
		m.uv2 = NormalizeUVs ( m.uv );
		
		go.GetComponent < MeshFilter > ().sharedMesh.uv = m.uv;
		go.GetComponent < MeshFilter > ().sharedMesh.uv2 = m.uv2; }

	public static Vector2[] PlanarMap ( GameObject go , UVSettings uvSettings ) {
		Mesh m = ( ( MeshFilter ) go.GetComponent ( typeof ( MeshFilter ) ) ).sharedMesh;
		// A missing mesh makes the method return null.
		if ( ! m ) {
		}
		else {
			// object vertices
			Vector3[] vertices = ! uvSettings.useWorldSpace ? m.vertices : VerticesInWorldSpace ( go );
			// uv coordinates
			Vector2[] coords = new Vector2[ vertices.Length ];
			// Only the first three vertices set the normal, so the mesh is treated as flat; if
			// they are collinear the normal is zero and every U and V becomes 0 before rotation
			// and offset.
			Vector3 normal = PlaneNormal ( vertices[0] , vertices[1] , vertices[2] );
			// auto axis
			if ( uvSettings.projectionAxis == UV.ProjectionAxis.AUTO )
				uvSettings.projectionAxis = GetProjectionAxis ( normal );

			// param UVs
			Vector3 reference;
			// The reference must not lie along the normal. Example with normal (0,0,1), PLANAR_Z
			// and reference up: UAxis is (-1,0,0) and VAxis is (0,1,0), so vertex (2,3,0) at scale
			// 1 maps to U -2 and V 3.
			switch ( uvSettings.projectionAxis ) {
				case UV.ProjectionAxis.PLANAR_X: reference = Vector3.up; break;
				case UV.ProjectionAxis.PLANAR_Y: reference = Vector3.forward; break;
				case UV.ProjectionAxis.PLANAR_Z: reference = Vector3.up; break;
				default: reference = Vector3.forward; break;
			}

			// Resetting to AUTO makes the next call on the same settings detect the axis again, so
			// a fixed axis set by a caller lasts for one mapping only.
			uvSettings.projectionAxis = UV.ProjectionAxis.AUTO;

			for ( int i = 0 ; i < vertices.Length ; ++i ) {
				float U , V;
				Vector3 UAxis , VAxis;

				// get 2 orthogonal vectors on the plane
				UAxis = Vector3.Cross ( normal , reference );
				UAxis.Normalize ();
				VAxis = Vector3.Cross ( UAxis , normal );
				VAxis.Normalize ();

				// calculate UV for this vertex
				U = Vector3.Dot ( UAxis , vertices[i] / uvSettings.scale.x );
				V = Vector3.Dot ( VAxis , vertices[i] / uvSettings.scale.y );
				switch ( go.name ) {
					case "Plane_Left"   :   U = - U;    break;
					case "Plane_Top"    :   U = - U;    break;
					case "Plane_Front"  :   U = - U;    break;
				}
				if ( uvSettings.flipU ) U = -U;
				if ( uvSettings.flipV ) V = -V;

				if ( ! uvSettings.swapUV ) coords[i] = new Vector2 ( U , V );
				else coords[i] = new Vector2 ( V , U );
				
				// Rotation is in degrees about the UV origin, and the offset is added after it, so
				// the offset itself is not rotated.
				coords[i] = RotateUVs ( coords[i] , uvSettings.rotation ) + uvSettings.offset; }

			// NormalizeUVs subtracts the minimum after the offset was added, so with normalizeUVs
			// set the offset does not change the result.
			if ( uvSettings.normalizeUVs ) {
				return NormalizeUVs ( coords ); }
			else {
				return coords; }
		}
		return null; }

	//	continue UVs from input settings
	public static void ContinueUVs ( GameObject[] planes , UVSettings uvs , Material mat ) {
		// planes[0] keeps its own mapping; each later plane continues from its predecessor's UVs,
		// which an earlier pass of this loop may already have rewritten.
		for ( int i = 1 ; i < planes.Length ; i++ ) {
			if ( ! planes[i-1].GetComponent < MeshFilter > () ) {
				continue; }
			Vector2[] prevTriCoords = planes[i-1].GetComponent < MeshFilter > ().sharedMesh.uv;
			string origin = planes[i-1].name;
			UVSettings uv_settings = planes[i-1].GetComponent < builder_Plane > ().uvSettings;
						
			GameObject go = planes[i].gameObject;
			Mesh m = go.GetComponent < MeshFilter > ().sharedMesh;
			builder_Plane plane = go.GetComponent < builder_Plane > ();

			if ( string.IsNullOrEmpty ( origin )
			|| prevTriCoords == null
			|| uv_settings == null
			|| !go
			|| !m
			|| !plane ) {
				continue; }

			// The predecessor's settings replace the plane's own, so its rotation, scale and
			// offset carry over.
			plane.uvSettings = new UVSettings ( uv_settings );

			ContinueModifications t = GetContinueModifications ( origin , go.name );
			plane.uvSettings.ApplyModifications ( t );
			// The plane is mapped once with the rotate and flip changes so that the offset below
			// is measured on its new layout. It is then remapped with that offset added to its own.
			UpdateUVs ( go , plane.uvSettings );
			
			// Example for RIGHT: previous o[1] = (1,0) and new t[0] = (0.2,0.5) give an offset of
			// (0.8,-0.5).
			UnityEngine.Vector2 newOffset = GetUVOffset ( prevTriCoords , m.uv , t.orientation );
			plane.uvSettings.offset += newOffset;

			UpdateUVs ( go , plane.uvSettings ); } }

	/// <summary>
	/// Lookup table keyed by the previous plane's name and the next plane's name. For example,
	/// Front followed by Top gives rotate and flipV with UP. Opposite faces and the same face give
	/// SAME, and unknown names give NONE with no changes.
	/// </summary>
	public static ContinueModifications GetContinueModifications ( string origin , string g ){
		UV.Orientation oNextOrientation = UV.Orientation.NONE;
		
		bool rotate = false;
		bool flipV = false;
		bool flipU = false;
		
		switch ( origin ) {
			case "Plane_Front":
				switch ( g ) {
					case "Plane_Front": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Back": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Right": oNextOrientation = Orientation.LEFT; break;
					case "Plane_Left": oNextOrientation = Orientation.RIGHT; break;
					case "Plane_Top":
						rotate = flipV = true;
						oNextOrientation = Orientation.UP;
						break;
					case "Plane_Bottom": oNextOrientation = UV.Orientation.DOWN; break; }
				break;
			
			case "Plane_Back":
				switch ( g ) {
					case "Plane_Front": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Back": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Right": oNextOrientation = UV.Orientation.RIGHT; break;
					case "Plane_Left": oNextOrientation = UV.Orientation.LEFT; break;
					case "Plane_Top": oNextOrientation = UV.Orientation.UP; break;
					case "Plane_Bottom":
						rotate = flipV = true;
						oNextOrientation = UV.Orientation.DOWN;
						break; }
				break;
			
			case "Plane_Right":
				switch ( g ) {
					case "Plane_Front": oNextOrientation = UV.Orientation.RIGHT; break;
					case "Plane_Back":
						oNextOrientation = UV.Orientation.LEFT;
						break;
					case "Plane_Right": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Left" : oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Top":
						rotate = true;
						flipU = true;
						oNextOrientation = UV.Orientation.UP;
						break;
					case "Plane_Bottom":
						rotate = flipV = true;
						oNextOrientation = UV.Orientation.DOWN;
						break; }
				break;
			
			case "Plane_Left":
				switch ( g ) {
					case "Plane_Front": oNextOrientation = UV.Orientation.LEFT; break;
					case "Plane_Back": oNextOrientation = UV.Orientation.RIGHT; break;
					case "Plane_Right": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Left": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Top":
						flipV = true;
						flipU = true;
						oNextOrientation = UV.Orientation.UP;
						break;
					case "Plane_Bottom":
						flipV = flipU = true;
						oNextOrientation = UV.Orientation.DOWN;
						break; }
				break;
			
			case "Plane_Top":
				switch ( g ) {
					case "Plane_Front": rotate = flipV = true; oNextOrientation = UV.Orientation.UP; break;
					case "Plane_Back": oNextOrientation = UV.Orientation.DOWN; break;
					case "Plane_Right": flipV = flipU = true; oNextOrientation = UV.Orientation.RIGHT; break;
					case "Plane_Left": rotate = flipU = true; oNextOrientation = Orientation.LEFT; break;
					case "Plane_Top": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Bottom": oNextOrientation = Orientation.SAME; break; }
				break;
			
			case "Plane_Bottom":
				switch ( g ) {
					case "Plane_Front": oNextOrientation = UV.Orientation.UP; break;
					case "Plane_Back": rotate = flipV = true; oNextOrientation = UV.Orientation.DOWN; break;
					case "Plane_Right": flipV = flipU = true; oNextOrientation = UV.Orientation.LEFT; break;
					case "Plane_Left": rotate = flipU = true; oNextOrientation = UV.Orientation.RIGHT; break;
					case "Plane_Top": oNextOrientation = UV.Orientation.SAME; break;
					case "Plane_Bottom": oNextOrientation = Orientation.SAME; break; }
				break;

			default: oNextOrientation = UV.Orientation.NONE; break; }
		
		return new ContinueModifications ( oNextOrientation , rotate , flipV , flipU ); }

	/// <summary>
	/// The corner indices assume the plane meshes share one vertex order. UP and DOWN read index 2,
	/// so both arrays need at least three entries.
	/// </summary>
	public static Vector2 GetUVOffset ( Vector2[] o , Vector2[] t , UV.Orientation dir ) {
		Vector2 result = new Vector2 ( 0 , 0 );
		
		Vector2 originCorner;
		Vector2 targetCorner;

		switch ( dir ) {
			case UV.Orientation.UP:			originCorner = o[2];	targetCorner = t[0];	break;
			case UV.Orientation.RIGHT:		originCorner = o[1];	targetCorner = t[0];	break;
			case UV.Orientation.DOWN:			originCorner = o[0];	targetCorner = t[2];	break;
			case UV.Orientation.LEFT:			originCorner = o[0];	targetCorner = t[1];	break;
			default:		originCorner = new Vector2 ( 0 , 0 );
						targetCorner = new Vector2 ( 0 , 0 );
						break; }
					
		result = new Vector2 ( originCorner.x - targetCorner.x , originCorner.y - targetCorner.y );
		
		return result; }

	/* Return world space vertices of mesh  */
	public static Vector3[] VerticesInWorldSpace ( GameObject go ) {
		Mesh mesh = ( ( MeshFilter ) go.GetComponent ( typeof ( MeshFilter ) ) ).sharedMesh;
		if ( ! mesh ) {
		}
		else {
			Vector3[] vertices = new Vector3[mesh.vertices.Length];
			for ( int i = 0 ; i < vertices.Length ; ++i ) {
				vertices[i] = go.transform.TransformPoint ( mesh.vertices[i] ); }
			return vertices;
		}
		return null; }

	//  normalize uvs
	public static Vector2[] NormalizeUVs ( Vector2[] uvs ) {
		Vector2 smallest = SmallestVector2 ( uvs );
		for ( int i = 0 ; i < uvs.Length ; ++i ) {
			uvs[i] = uvs[i] - smallest; }

		float largest = LargestFloat ( uvs );
		for ( int i = 0 ; i < uvs.Length ; ++i ) {
			uvs[i] = new Vector2 ( uvs[i].x / largest , uvs[i].y / largest ); }
		return uvs; }

	//  normalize uvs
	public static void NormalizeUVs ( Mesh[] meshes , UVChannel channel ) {
		float biggestUV = 0;

		foreach ( Mesh mesh in meshes ) {
			switch ( channel ) {
				case UVChannel.UV:
					if ( LargestFloat ( mesh.uv ) > biggestUV )
						biggestUV = LargestFloat ( mesh.uv );
					break;
				case UVChannel.UV2:
					if ( LargestFloat ( mesh.uv2 ) > biggestUV )
						biggestUV = LargestFloat ( mesh.uv2 );
					break;
			}
		}

		for ( int i = 0 ; i < meshes.Length ; ++i ) {
			Vector2[] uvs = null;
			if ( channel == UVChannel.UV ) uvs = meshes[i].uv;
			else uvs = meshes[i].uv2;

			Vector2 smallest = SmallestVector2 ( uvs );
			
			for ( int j = 0 ; j < uvs.Length ; ++j ) {
				uvs[j] = uvs[j] - smallest; }
		
			for ( int j = 0 ; j < uvs.Length ; ++j ) {
				uvs[j] = new Vector2 ( uvs[j].x / biggestUV , uvs[j].y / biggestUV ); }

			if ( channel == UVChannel.UV ) meshes[i].uv = uvs;
			else meshes[i].uv2 = uvs; }}

	//  rotate uvs
	public static Vector2 RotateUVs ( Vector2 originalUVRotation , float angleChange ) {
		var cosAng  = Mathf.Cos ( angleChange * Mathf.PI / 180.0f );
		var sinAng = Mathf.Sin ( angleChange * Mathf.PI / 180.0f );
		var tempU = originalUVRotation.x * cosAng  -  originalUVRotation.y * sinAng;
		var tempV = originalUVRotation.x * sinAng  +  originalUVRotation.y * cosAng;

		return new Vector2 ( tempU , tempV ); }

	// shift uvs by a value
	public static Vector2[] ShiftArrayValues ( Vector2[] arr , Vector2 val ) {
		for ( int i = 0 ; i < arr.Length ; ++i ) {
			arr[i] = arr[i] + val; }
		return arr; }
	// largest x or y
	public static float LargestFloat ( Vector2[] arr ) {
		float largest = arr[0].x;
		for ( int i = 0 ; i < arr.Length ; ++i ) {
			if ( arr[i].x > largest ) largest = arr[i].x;
			if ( arr[i].y > largest ) largest = arr[i].y; }
		return largest; }

	//  smallest x and smallest y
	public static Vector2 SmallestVector2 ( Vector2[] arr  ) {
		Vector2 smallest = arr[0];
		for ( int i = 0 ; i < arr.Length ; ++i ) {
			if ( arr[i].x < smallest.x ) smallest.x = arr[i].x;
			if ( arr[i].y < smallest.y ) smallest.y = arr[i].y; }
		return smallest; }

	public static Vector2 LargestVector2 ( Vector2[] arr  ) {
		Vector2 largest = arr[0];
		for ( int i = 0 ; i < arr.Length ; ++i ) {
			if ( arr[i].x > largest.x ) largest.x = arr[i].x;
			if ( arr[i].y > largest.y ) largest.y = arr[i].y; }
		return largest; }

	/// <summary>
	/// Joins the elements with ", "; an empty array throws.
	/// </summary>
	public static string ArrayToString ( Vector2[] arr ) {
		string arrString = string.Empty;
		for ( int i = 0 ; i < arr.Length-1 ; i++ )
			arrString = arrString + string.Empty + arr[i] + ", ";
		arrString = arrString + arr[arr.Length-1];
		return arrString; }

	/// <summary>
	/// Any other settings keep the defaults of a new UVSettings.
	/// </summary>
	public static Vector2[] PlanarMap ( GameObject go , UV.ProjectionAxis projectionAxis ) {
		return PlanarMap ( go , new UVSettings ( ) { projectionAxis = projectionAxis } ); }

	public static Vector2[] PlanarMap ( GameObject go ) {
		return PlanarMap ( go , new UVSettings ( ) ); }

	/// <summary>
	/// Chooses the largest absolute component. A tie between x and y goes to Y, and z wins only
	/// when it is strictly largest, so (0.6,0.6,0.5) gives PLANAR_Y.
	/// </summary>
	public static ProjectionAxis GetProjectionAxis ( Vector3 plane ) {
		var axis = ProjectionAxis.PLANAR_X;
		if ( Mathf.Abs ( plane.x ) > Mathf.Abs ( plane.y ) )
			axis = ProjectionAxis.PLANAR_X;
		else
			axis = ProjectionAxis.PLANAR_Y;
		if ( Mathf.Abs ( plane.z ) > Mathf.Abs ( plane.y )
			&& Mathf.Abs ( plane.z ) > Mathf.Abs ( plane.x ) ) {
			axis = ProjectionAxis.PLANAR_Z; }
		return axis; }

	public static Vector2[] NormalizeUVs ( Mesh m ) {
		return NormalizeUVs ( m.uv ); }

	/// <summary>
	/// Right-handed unit normal of the triangle; a near-zero cross product returns the zero vector.
	/// </summary>
	public static Vector3 PlaneNormal ( Vector3 p0 , Vector3 p1 , Vector3 p2 ) {
		var cross = Vector3.Cross ( p1 - p0 , p2 - p0 );
		if ( cross.magnitude < Mathf.Epsilon ) {
			return new Vector3 ( 0 , 0 , 0 ); }
		cross.Normalize ();
		return cross; }

	public static Vector3 PlaneNormal ( Mesh m ) {
		return PlaneNormal ( m.vertices[0] , m.vertices[1] , m.vertices[2] ); }

	/// <summary>
	/// Iterating the transform reaches only the direct children, not deeper descendants.
	/// </summary>
	public static void ClearFlags ( GameObject go ) {
		go.hideFlags = HideFlags.None;
		foreach ( Transform t in go.transform) {
			t.gameObject.hideFlags = UnityEngine.HideFlags.None; } }

	/// <summary>
	/// Each element is cast to GameObject, so any other type throws InvalidCastException.
	/// </summary>
	public static void ClearFlags ( object[] objs ) {
		foreach ( GameObject o in objs)
			o.hideFlags = UnityEngine.HideFlags.None; }

	public static void NotEditableFlags ( object[] objs ) {
		foreach ( GameObject o in objs)
			o.hideFlags =UnityEngine.HideFlags.NotEditable; }
}
