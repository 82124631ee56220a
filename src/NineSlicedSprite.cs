/*
 * Builds a resizable nine-slice frame from nine separate SpriteRenderers: the center is scaled to
 * the requested width and height, sides are stretched along one axis to match it, corners keep a
 * fixed size, and every piece is placed around the object's position using renderer bounds. Awake
 * collects the renderers, applies one sorting order to all and lays them out; PositionSlices can
 * be rerun, for example after NineSlicedSpriteHandler changes width, height or position.
 */
using UnityEngine;
using System.Collections.Generic;

public class NineSlicedSprite : MonoBehaviour
{
	public SpriteRenderer cornerTopLeft;
	public SpriteRenderer cornerTopRight;
	public SpriteRenderer cornerBottomLeft;
	public SpriteRenderer cornerBottomRight;
	public SpriteRenderer sideLeft;
	public SpriteRenderer sideRight;
	public SpriteRenderer sideTop;
	public SpriteRenderer sideBottom;
	public SpriteRenderer center;
	
	public int orderInLayer;
	
	public float width;
	public float height;

	/// <summary>
	/// Combined with the center texture's pixel width to form unitModifier, the base scale applied
	/// to every slice.
	/// </summary>
	public float spritePixelToUnits = 100;


	protected List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
	
	/// <summary>
	/// -1 marks the value as not yet computed; after the first read it is cached, so later changes
	/// to spritePixelToUnits or the center sprite are not picked up.
	/// </summary>
	protected float _unitModifier = -1;
	protected float unitModifier
	{
		get
		{
			if( _unitModifier == -1)
			{
				Vector2 spriteResolution = new Vector2( center.sprite.texture.width, center.sprite.texture.height );
				// Example: 100 pixels-to-units with a 50-pixel-wide center texture gives a base
				// scale of 2.
				_unitModifier = spritePixelToUnits / spriteResolution.x; 
			}
			return _unitModifier;
		}
	}
	
	

	public void Awake()
	{
		 spriteRenderers.Add(cornerTopLeft);
		 spriteRenderers.Add(cornerTopRight);
		 spriteRenderers.Add(cornerBottomLeft);
		 spriteRenderers.Add(cornerBottomRight);
		 spriteRenderers.Add(sideLeft);
		 spriteRenderers.Add(sideRight);
		 spriteRenderers.Add(sideTop);
		 spriteRenderers.Add(sideBottom);
		 spriteRenderers.Add(center);
		
		foreach( SpriteRenderer s in spriteRenderers)
		{
			// All nine slices share one sorting order, so their overlap order within it is not
			// controlled here.
			s.sortingOrder = orderInLayer;
		}
		
		PositionSlices();

	}
	
	
	/// <summary>
	/// Also runnable from the component's context menu to rebuild the layout in the editor.
	/// </summary>
	[ContextMenu( "Position Slices" )]
	public void PositionSlices()
	{
		// Negative sizes are clamped to zero.
		width = Mathf.Clamp( width, 0, float.MaxValue );
		height = Mathf.Clamp( height, 0, float.MaxValue );
		
		Vector3 position = transform.position;
		
		// scale the center slice to match the width and height 	
		center.transform.position = position;
		// Setting the center to base scale first lets its bounds report the world size of one
		// base-scaled center.
		center.transform.localScale = Vector3.one * unitModifier ;
		
		Vector2 centerOriginalSize = center.renderer.bounds.size;
		// Dividing the requested size by that base size gives a multiplier; applied on top of
		// unitModifier, the center ends up exactly width by height. Example: base center 0.5 wide,
		// width 3, so x multiplier is 6 and the final size is 0.5 × 6 = 3.
		Vector2 widthHeightScale = new Vector2( width/centerOriginalSize.x, height/centerOriginalSize.y ) ;
		
		center.transform.localScale = new Vector3(widthHeightScale.x,widthHeightScale.y,1)*unitModifier;
		
		// position the slices based on the center scale 
		// and the corner sizes
		// preset the corner scales;
		cornerTopLeft.transform.localScale = new Vector3( unitModifier, unitModifier,1);
		cornerTopRight.transform.localScale = new Vector3( unitModifier, unitModifier,1);
		cornerBottomLeft.transform.localScale = new Vector3( unitModifier, unitModifier,1);
		cornerBottomRight.transform.localScale = new Vector3( unitModifier, unitModifier,1);
		
		// Left and right sides stretch only vertically, top and bottom only horizontally, each by
		// the center's multiplier, so they span its edges.
		sideLeft.transform.localScale = new Vector3(unitModifier, widthHeightScale.y*unitModifier,1);
		sideRight.transform.localScale = new Vector3(unitModifier, widthHeightScale.y*unitModifier,1);
		sideTop.transform.localScale = new Vector3(widthHeightScale.x*unitModifier, unitModifier,1);
		sideBottom.transform.localScale = new Vector3(widthHeightScale.x*unitModifier, unitModifier,1);
		
		// position all the slices here
		// all cornes
		cornerTopLeft.transform.position = position + new Vector3( -(cornerTopLeft.renderer.bounds.extents.x + center.renderer.bounds.extents.x),  cornerTopLeft.renderer.bounds.extents.y + center.renderer.bounds.extents.y,0 );
		cornerTopRight.transform.position = position + new Vector3( cornerTopRight.renderer.bounds.extents.x + center.renderer.bounds.extents.x, cornerTopRight.renderer.bounds.extents.y + center.renderer.bounds.extents.y,0 );
		cornerBottomLeft.transform.position = position + new Vector3( -(cornerBottomLeft.renderer.bounds.extents.x + center.renderer.bounds.extents.x), -(cornerBottomLeft.renderer.bounds.extents.y + center.renderer.bounds.extents.y),0 );
		cornerBottomRight.transform.position = position + new Vector3( cornerBottomRight.renderer.bounds.extents.x + center.renderer.bounds.extents.x, -(cornerBottomRight.renderer.bounds.extents.y + center.renderer.bounds.extents.y),0 );

		// all sides
		sideLeft.transform.position = position + new Vector3( -(sideLeft.renderer.bounds.extents.x + center.renderer.bounds.extents.x), 0,0 );
		sideRight.transform.position = position + new Vector3( sideRight.renderer.bounds.extents.x + center.renderer.bounds.extents.x, 0,0 );
		sideTop.transform.position = position + new Vector3( 0, sideTop.renderer.bounds.extents.y + center.renderer.bounds.extents.y , 0 );
		sideBottom.transform.position = position + new Vector3( 0, -(sideBottom.renderer.bounds.extents.y + center.renderer.bounds.extents.y), 0 );
	}
}
