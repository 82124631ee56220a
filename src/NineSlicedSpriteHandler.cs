/*
 * Resizes and moves the sibling NineSlicedSprite so it wraps the combined bounds of listed sprite
 * and mesh renderers, plus per-side margins. It runs once in Start and, if encapsulateOnUpdate is
 * set, every frame. Width or height can be left untouched independently, and PositionSlices is
 * called afterwards to rebuild the slice layout.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof(NineSlicedSprite) )]
public class NineSlicedSpriteHandler : MonoBehaviour
{
	
	public List<SpriteRenderer> spritesToEncapsulate = new List<SpriteRenderer>();
	public List<MeshRenderer> meshesToEncapsulate = new List<MeshRenderer>();
	
	
	protected NineSlicedSprite _nineSlicedSprite;
	
	protected NineSlicedSprite nineSlicedSprite
	{
		get
		{
			if( _nineSlicedSprite == null )
			{
				_nineSlicedSprite = gameObject.GetComponent<NineSlicedSprite>();
			}
			return _nineSlicedSprite;
		}
	}
	
	public bool encapsulateOnUpdate;
	
	public float marginLeft;
	public float marginRight;
	public float marginTop;
	public float marginBottom;
	
	public bool ignoreWidth;
	public bool ignoreHeight;
	
	public void Start()
	{
		EncapsulateRenderers();
	}
	
	public void Update()
	{
		if( encapsulateOnUpdate )
		{
			EncapsulateRenderers();
		}
	}
	 
	public void EncapsulateRenderers()	
	{
		// With nothing to wrap, the frame keeps its current size and position.
		if( spritesToEncapsulate.Count == 0 && meshesToEncapsulate.Count == 0 )
		{
			return;
		}
		
		Bounds encapsulateBounds = new Bounds( Vector3.zero, Vector3.zero );
		
		if( spritesToEncapsulate.Count != 0 )
		{
			// The zero-size bounds start at the first renderer's center rather than the world
			// origin, so Encapsulate grows only around the listed renderers; sprites take priority
			// when both lists are filled.
			encapsulateBounds.center = spritesToEncapsulate[0].bounds.center;
		}
		else
		{
			encapsulateBounds.center = meshesToEncapsulate[0].bounds.center;	
		}
		
		foreach( SpriteRenderer s in spritesToEncapsulate)
		{
			encapsulateBounds.Encapsulate(s.bounds);
		}

		foreach( MeshRenderer m in meshesToEncapsulate)
		{
			encapsulateBounds.Encapsulate(m.bounds);
		}
		
		float posX = nineSlicedSprite.transform.position.x;
		float posY = nineSlicedSprite.transform.position.y;
		
		if( ignoreWidth == false )
		{
			// Unequal margins shift the center by half their difference: center x 2, marginLeft
			// 0.2, marginRight 0.6 gives posX 2.2 and width size + 0.8, so the frame extends 0.2
			// past the left edge and 0.6 past the right.
			posX = encapsulateBounds.center.x + (marginRight - marginLeft) * 0.5f;
			nineSlicedSprite.width = encapsulateBounds.size.x + (marginLeft + marginRight);
		}
		
		if( ignoreHeight == false )
		{
			posY = encapsulateBounds.center.y + (marginTop - marginBottom) * 0.5f;
			nineSlicedSprite.height = encapsulateBounds.size.y + (marginTop + marginBottom);
		}
		
		// z is preserved, and PositionSlices rebuilds the slices at the new size and position.
		nineSlicedSprite.transform.position = new Vector3( posX, posY, nineSlicedSprite.transform.position.z );
		nineSlicedSprite.PositionSlices();

	}
}
