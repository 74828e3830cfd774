/*
 * Each frame a tile works out whether it is free by raycasting from four corner transforms. Rays
 * along -forward for size.z find tiles lying on it, and sideways rays for 0.55 of its width find
 * neighbours on the left and right. The result sets its tint, and leftNeighbor decides whether its
 * shadow shows. A tap selects this tile, or a free tile its rays touched if this one is blocked,
 * and hands it to the shared game component to compare with the current selection.
 */
using UnityEngine;

[System.Serializable]
public class tile:MonoBehaviour
{
	public Transform[] topTrans;
	public Transform[] side1Trans;
	public Transform[] side2Trans;
	
	public bool free;
	public int type;
	public int family;
	public game gs;
	public SpriteRenderer shadowRenderer;
	/// <summary>
	/// Counts how many of the four corner rays along -forward (0–4) hit on the last IsFree call;
	/// three or more counts as covered by another tile.
	/// </summary>
	public int coveredCorners;
	public tile freeNeighbor;
	public tile leftNeighbor;
	
	public Vector3 normalizedPosition;
	public Vector3 position;
	public Vector3 size = Vector3.zero;
	
	public Color freed;
	public Color hinted;
	public Color covered;
	public Color blocked;
	public Color selected;
	
	
	public virtual void Awake (  ) 
	{
		
		GetGameReference();
		SetupColors();
		
	}
	
	public virtual void GetGameReference (  ) 
	{
		
		gs = GameObject.Find("game").GetComponent<game>();
		
	}
	
	public virtual void SetupColors (  ) 
	{
		freed = new Color(0.8f, 1, 0.8f);
		hinted = new Color(0.7f, 0.7f, 1);
		covered =   Color.white;
		blocked =   Color.white;
		selected = new Color(1, 0.7f, 0.7f);
		
	}
	
	public virtual void Start (  ) 
	{
	
		// size sets every ray length, so it must be assigned before Start, as game.MakeTile does.
		if(size == Vector3.zero){ throw new System.Exception ("Size not assigned!"); }
	
	}
	
	public virtual void Update (  ) 
	{
	
		free = IsFree();
		SetMaterialColor();
		UpdateShadow();
	
	}
	
	public virtual void LateUpdate (  ) 
	{
	
		// Records the position once, on the first LateUpdate while the stored value is still zero;
		// TryAvoidGameOver offsets from this value.
		if(ShouldSetPosition()){ SetPosition(); }
	
	}
	
	public virtual void SetMaterialColor (  ) 
	{
		
		Color color = new Color();
		
		if(gs.selected == gameObject){ 
		
			color = selected; }
		else if(gs.IsHintTile(gameObject)){ color = hinted; }
		else if(free){ color = freed; }		
		else if(IsCoveredByAnotherTile()){ color = covered; }
		else{ color = blocked; }
		
		renderer.material.color = color;
		
	}
	
	public virtual bool IsCoveredByAnotherTile (  ) 
	{
		return coveredCorners >=3;
	}
	
	public virtual bool ShouldSetPosition (  ) 
	{
		
		return position == Vector3.zero;
		
	}
	
	public virtual void SetPosition (  ) 
	{
		
		position = transform.position;
		
	}
	
	public virtual void UpdateMaterialColor (  ) 
	{
		
		float factor = GetRGBFactor();
			
		renderer.material.color = MakeColor(renderer.material.color, factor);
		
	}
	
	public virtual float GetRGBFactor (  ) 
	{
		
		var z = Mathf.Abs(normalizedPosition.z);
		
		// The factor grows with |z| in unit steps: 0 gives 0.9, up to 1 gives 1, up to 2 gives
		// 1.1, and above 4 gives 1.4. For z = 2.5 it is 1.2.
		return z <= 4 ? z <= 3 ? z <= 2 ? z <= 1 ? z <= 0 ? 0.9f : 1f : 1.1f : 1.2f : 1.3f : 1.4f;
		
	}
	
	public virtual Color MakeColor ( Color color, float factor  ) 
	{
		
		var r = color.r * factor;
		var g = color.g * factor;
		var b = color.b * factor;
		
		// The three-argument Color constructor sets alpha to 1.
		return new Color(r, g, b);
		
	}
	
	public virtual void UpdateShadow (  ) 
	{
	
		shadowRenderer.enabled = leftNeighbor == null;
		
	}
	
	/// <summary>
	/// A tile is free when no ray along -forward hits within size.z and it is not hit on both
	/// sides. A hit on the left with nothing on the right still leaves it free.
	/// </summary>
	public virtual bool IsFree (  ) 
	{
		
		int sides = 0;
		int corners = 0;
		
		coveredCorners = 0;
		
		ResetNeighbors();
		
		var hit = new RaycastHit();
		if (Physics.Raycast(topTrans[0].position, topTrans[0].forward * -1, out hit, size.z))
        {
            
			HandleNeighborHit(hit);
			
			coveredCorners++;
        }
        
        hit = new RaycastHit();
        if (Physics.Raycast(topTrans[1].position, topTrans[1].forward * -1, out hit, size.z))
        {
            
			HandleNeighborHit(hit);
			
			coveredCorners++;
        }
        
        hit = new RaycastHit();
        if (Physics.Raycast(topTrans[2].position, topTrans[2].forward * -1, out hit, size.z))
        {
            
			HandleNeighborHit(hit);
			
			coveredCorners++;
        }
        
        hit = new RaycastHit();
        if (Physics.Raycast(topTrans[3].position, topTrans[3].forward * -1, out hit, size.z))
        {
			
			HandleNeighborHit(hit);
			
			coveredCorners++;
        }
       		
        var sight = GetRayCastDistance();
        
	    hit = new RaycastHit();
        if (Physics.Raycast(topTrans[0].position, topTrans[0].right * -1, out hit, sight))
        {
            
			HandleLeftNeighborHit(hit);
			
            sides++;
        }
        hit = new RaycastHit();
        if (Physics.Raycast(topTrans[1].position, topTrans[1].right * -1, out hit, sight))
        {
            
			HandleLeftNeighborHit(hit);
			
            sides++;
        }
        
        // The left rays run before this early return, so leftNeighbor, which drives the shadow, is
        // set even for covered tiles.
        if(coveredCorners > 0){ return false; }
        
        hit = new RaycastHit();
        if (Physics.Raycast(topTrans[2].position, topTrans[2].right, out hit, sight))
        {
			
			HandleNeighborHit(hit);
			
            corners++;
        }
        hit = new RaycastHit();
        if (Physics.Raycast(topTrans[3].position, topTrans[3].right, out hit, sight))
        {
            
			HandleNeighborHit(hit);
			
			corners++;
        }
        
        // The result is false only when at least one left ray and one right ray both hit.
        return sides != 0 && corners != 0 ? false : true;
		
	}
	
	public virtual void ResetNeighbors (  ) 
	{
		freeNeighbor = null;
		leftNeighbor = null;
	}
	
	public virtual float GetRayCastDistance (  ) 
	{
		return size.x * .55f;
	}
	
	/// <summary>
	/// Keeps the last free tile a ray touched, judged by that tile's free flag from its own last
	/// update; GetFreeTileGameObject falls back to it.
	/// </summary>
	public virtual void HandleNeighborHit ( RaycastHit hit  ) 
	{
		
		var tile = TryGetTileFromHit(hit);
		
		if(tile && tile.free)
		{
			
			freeNeighbor = tile;
				
		}
		
	}
	
	public virtual void HandleLeftNeighborHit ( RaycastHit hit  ) 
	{
		
		var tile = TryGetTileFromHit(hit);
		
		if(tile)
		{			
			
			leftNeighbor = tile;
			
		}
		
		HandleNeighborHit(hit);
		
	}
	
	public virtual tile TryGetTileFromHit ( RaycastHit hit  ) 
	{
		
		return hit.collider.GetComponent<tile>();
		
	}
	
	public virtual void OnFinger (  ) 
	{
	
		Select();
	
	}
	
	/// <summary>
	/// GetFreeTileGameObject throws when neither this tile nor a neighbour is free; the catch turns
	/// that into the error sound.
	/// </summary>
	public virtual void Select (  ) 
	{
		
		try
		{
				
			GameObject selectedTile = GetFreeTileGameObject();
        	
			SelectTileGameObject(selectedTile);
		
		}
		catch(System.Exception)
		{
			
			CannotSelectTileGameObject();
			
		}
		
	}
	
	public virtual GameObject GetFreeTileGameObject (  ) 
	{
		
		GameObject tile;
		
		if(free)
		{
			
			tile = gameObject;
			
		}
		else if(freeNeighbor)
		{
			
			tile = freeNeighbor.gameObject;
			
		}
		else
		{
			
			throw new System.Exception ("Free tile not found.");
			
		}
		
		return tile;
		
	}
	
	/// <summary>
	/// With no selection this tile is selected; the same tile again clears the selection; a
	/// different tile is passed to game.Compare.
	/// </summary>
	public virtual void SelectTileGameObject ( GameObject tileGameObject  ) 
	{
	
		if(gs.selected == null)
		{
	        
			gs.selected = tileGameObject;
			gs.PlaySound(1);
	        
		}
		else if(gs.selected == tileGameObject)
		{
			
			gs.selected = null;
			gs.PlaySound(1);
			
		}
		else if(gs.selected != null && gs.selected != tileGameObject)
		{
	        
			gs.Compare(tileGameObject);
	        
		}
		
	}
	
	public virtual void CannotSelectTileGameObject (  ) 
	{
		
		gs.PlaySound(3);
		
	}	

}
