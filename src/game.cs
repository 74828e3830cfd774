/*
 * Runs a tile-matching board. Start deals types to every tile in pairs, shuffles them silently,
 * enables hints and broadcasts the start message. Every LateUpdate starts a CountMoves coroutine,
 * which waits one frame and then counts free matching pairs, flags a cleared or stuck board and
 * sets shuffleNedeed. Tiles call Compare once a second tile is chosen. Matches are only broadcast
 * through SendMessage, so handlers on this GameObject decide what happens next. The used counts,
 * hint tiles and the shuffles and hints counters are shared across these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class game:MonoBehaviour
{
	public GameObject selected; 
	public Sprite[] tiles;
	public Sprite tilesShadow;
	/// <summary>
	/// Per-type tile counts: how many were dealt during SetTiles, then how many remain during a
	/// shuffle, where ShuffleTiles first resizes the array to tiles.Length.
	/// </summary>
	public int[] used = new int[42];
	public int possibleMoves = 0;
	public int shuffles = 0;		
	public int hints = 0;
	public bool clear = false;
	public bool gameOver = false;
	
	public GUISkin guiSkin;
	
	public AudioClip selection;
	public AudioClip clearTile;
	public AudioClip selectionError;
	public AudioClip shuffle;
	
	public GameObject hintTileOne;
	public GameObject hintTileTwo;
	public bool hintAvailable = false;
	
	public GameObject tilePrefab;
	
	public bool shuffleNedeed;
	
	public virtual void Start (  ) 
	{
		
		SetTiles();
		SetHintAvailable();
		
		NotifyGameStart();
		
	}
	
	public virtual void LateUpdate (  ) 
	{
		
		StartCoroutine_Auto(CountMoves());
		
	}
	
	/// <summary>
	/// Every free flag is refreshed first because ShuffleTiles reads td.free to choose the tiles
	/// that get the guaranteed pair. Tiles are typed two at a time in FindObjectsOfType order, and
	/// the closing shuffle keeps those types.
	/// </summary>
	public virtual void SetTiles (  ) 
	{
		tile[] remainingTiles;
		remainingTiles = FindObjectsOfType(typeof(tile)) as tile[];
		foreach (tile td in remainingTiles)
		{
			
			td.free = td.IsFree();
			
		}
		for (var i = 0; i < remainingTiles.Length; i++)
		{
			
			tile t1 = remainingTiles[i];
			tile t2 = remainingTiles[++i];
			
			SetType(t1.gameObject, t2.gameObject);
			
		}
		
		SilentShuffle();
		
	}
	
	/// <summary>
	/// Draws a random type and gives it to both tiles if it has room. Types 0–33 may be dealt as
	/// two pairs (used goes 0→2→4), and higher types only as one pair (0→2). Otherwise the method
	/// recurses with a new draw. Example: type 5 with used[5]=2 is accepted and rises to 4, so the
	/// next draw of 5 retries.
	/// </summary>
	public virtual void SetType ( GameObject tile, GameObject matchTile  ) 
	{
		
		var type = 0;
		var tileSet = false;
		
		type = Random.Range(0, tiles.Length);
		
		if(type <= 33)
		{
		
			if(used[type] < 4)
			{
				
				SetTileType(tile, type);
				SetTileType(matchTile, type);
				
				used[type]++;
				used[type]++;
				
				tileSet = true;
				
			}
			
		}
		else
		{
			
			if(used[type] < 1)
			{
				
				SetTileType(tile, type);
				SetTileType(matchTile, type);
				
				used[type]++;
				used[type]++;
				
				tileSet = true;
				
			}
			
		}
		
		if(!tileSet){SetType(tile, matchTile);}
		
	}
	
	public virtual void SetTileType ( GameObject tile, int type  ) 
	{
		
		tile.GetComponent<SpriteRenderer>().sprite = tiles[type];
		tile.GetComponent<tile>().type = type;
		tile.GetComponent<tile>().family = GetTileTypeFamily(type);
		
	}
	
	/// <summary>
	/// Ranges map to families: 0–8 →1, 9–17 →2, 18–26 →3, 27–30 →4, 31–33 →5, 34–37 →6, and
	/// everything higher →7.
	/// </summary>
	public virtual int GetTileTypeFamily ( int type  ) 
	{
		
		return type <= 8 ? 1 : type <= 17 ? 2 : type <= 26 ? 3 : type <= 30 ? 4 : type <= 33 ? 5 : type <= 37 ? 6 : 7;
		
	}
	
	public virtual void MakeTile ( Vector3 position, Vector3 size, int type  ) 
	{
		
		GameObject t = (GameObject) Instantiate(tilePrefab, position, transform.rotation);
		
		t.GetComponent<SpriteRenderer>().sprite = tiles[type];
		t.GetComponent<tile>().type = type;
		t.GetComponent<tile>().family = GetTileTypeFamily(type);
		t.GetComponent<tile>().size = size;
		t.GetComponent<tile>().shadowRenderer.sprite = tilesShadow;
		    		
	}
	
	/// <summary>
	/// Two tiles match when their types are equal, or both are in 34–37, or both are in 38–41;
	/// CountMoves and Hint use the same rule. A mismatch makes the newly clicked tile the
	/// selection.
	/// </summary>
	public virtual void Compare ( GameObject selection  ) 
	{
	
		int type1;
		int type2;
		
		tile currentSelected = selected.GetComponent<tile>();
		tile currentSelection = selection.GetComponent<tile>();
		
		type2 = currentSelected.type;
		type1 = currentSelection.type;
		
		
		if(type1 == type2)
		{
			
			MatchFound(selected, selection);
			PlaySound(2);
			
		}
		else if(type1 >= 34 && type1 <= 37 && type2 >= 34 && type2 <= 37)
		{
			
			MatchFound(selected, selection);
			PlaySound(2);
			
		}
		else if(type1 >= 38 && type1 <= 41 && type2 >= 38 && type2 <= 41)
		{
			
			MatchFound(selected, selection);
			PlaySound(2);
			
		}
		else
		{
			
			selected = selection;
			PlaySound(1);
			
		}
		
	}
	
	/// <summary>
	/// If either tile was hinted, the hint counts as used before the match is broadcast.
	/// </summary>
	public virtual void MatchFound ( GameObject currentSelected, GameObject currentSelection  ) 
	{
		
		if(IsHintTile(currentSelected) || IsHintTile(currentSelection))
		{
			
			NotifyHintUsed();
			
		}
		
		NotifyTilesMatched(currentSelected.GetComponent<tile>(), currentSelection.GetComponent<tile>());
		
	}
	
	/// <summary>
	/// Index 0 holds the newly clicked tile and index 1 the earlier selection; the array goes to
	/// OnTilesMatchedDelegate on this GameObject's components.
	/// </summary>
	public virtual void NotifyTilesMatched ( tile currentSelected, tile currentSelection  ) 
	{
		
		tile[] eventData = new tile[2];
		eventData[1] = currentSelected;
		eventData[0] = currentSelection;
		
		SendMessage("OnTilesMatchedDelegate", eventData);
		
	}
	
	public virtual void DestroyMatched ( tile currentSelected, tile currentSelection  ) 
	{
		
	    Destroy(currentSelected.gameObject);
        Destroy(currentSelection.gameObject);
		
	}
	
	public virtual void NotifyGameStart (  ) 
	{
		
		SendMessage("OnGameStartDelegate");
		
	}
	
	public virtual void NotifyGameClear (  ) 
	{
		
		SendMessage("OnGameClearDelegate");
		
	}
	
	public virtual void NotifyGameOver (  ) 
	{
		
		SendMessage("OnGameOverDelegate");
		
	}
	
	public virtual void Shuffle (  ) 
	{
		
		ShuffleTiles();
		PlaySound(4);
		
	}
	
	public virtual void SilentShuffle (  ) 
	{
		
		ShuffleTiles();
		
	}
	
	/// <summary>
	/// Recounts used from the tiles on the board, so the set of types stays the same and only their
	/// placement changes. With two or more free tiles, two random free ones first get a matching
	/// pair, which leaves at least one move. All other tiles then draw from the remaining counts.
	/// Each call decrements shuffles and clears the hint, including the silent call from SetTiles.
	/// </summary>
	public virtual void ShuffleTiles (  ) 
	{
		
		used = new int[tiles.Length];
		
		tile[] remainingTiles;
		var freeTiles = new List<tile>();
		var blockedTiles = new List<tile>();
		
		
		remainingTiles = FindObjectsOfType(typeof(tile)) as tile[];
		foreach (tile td in remainingTiles)
		{
			
			var type = td.type;
			
			used[type]++;
			
			if(td.free)
			{
				
				freeTiles.Add(td);
				
			}
			else
			{
				
				blockedTiles.Add(td);
			}
			
		}
		
		if(freeTiles.Count >= 2)
		{
			var t1 = freeTiles[Random.Range(0, freeTiles.Count)];
			freeTiles.Remove(t1);
			
			var t2 = freeTiles[Random.Range(0, freeTiles.Count)];
			freeTiles.Remove(t2);
			
			SetMatchTypeShuffle(t1.gameObject, t2.gameObject);
		}
    	
    	foreach (tile td in freeTiles)
		{
			
			blockedTiles.Add(td);
			
		}
		
    	foreach (tile td in blockedTiles)
		{			
			
			SetTypeShuffle(td.gameObject);
				
		}
		
		shuffles--;
		
		ResetHintTiles();
		
	}
	
	/// <summary>
	/// The first tile takes a random type with count left and the second a matching type, and both
	/// counts drop by one. The method recurses until a type with count left is drawn.
	/// </summary>
	public virtual void SetMatchTypeShuffle ( GameObject tile, GameObject matchTile  ) 
	{
		
		var type = 0;
		var matchType = 0;
		var tileSet = false;
		
		type = Random.Range(0, tiles.Length);
		
		if(used[type] > 0)
		{
			
			SetTileType(tile, type);
			used[type]--;
			
			matchType = GetUsedMatchType(type);
			
			SetTileType(matchTile, matchType);
			used[matchType]--;
			
			tileSet = true;
			
		}
		
		if(!tileSet){SetMatchTypeShuffle(tile, matchTile);}
		
	}
	
	/// <summary>
	/// Types below 34 match only themselves; 34–37 and 38–41 each match any member of their group
	/// that still has count left.
	/// </summary>
	public virtual int GetUsedMatchType ( int type  ) 
	{
		var match = 0;
		
		if(type < 34){ match = type;}
		else if(type >= 34 && type <= 37){ match = GetUsedTypeBetween(34, 37);}
		else if(type >= 38 && type <= 41){ match = GetUsedTypeBetween(38, 41);}
		
		return match;
	}
	
	/// <summary>
	/// The +1 is needed because Random.Range excludes the int upper bound; the method retries until
	/// a type with count above zero comes up.
	/// </summary>
	public virtual int GetUsedTypeBetween ( int type1, int type2  ) 
	{
		
		var type = Random.Range(type1, type2 +1);
		var match = 0;
		var found = false;
		
		if(used[type] > 0)
		{
			
			match = type;
			found = true;
			
		}
		
		return found ? match : GetUsedTypeBetween(type1, type2);
		
	}
	
	public virtual void SetTypeShuffle ( GameObject tile  ) 
	{
	
		var type = 0;
		var tileSet = false;
		
		type = Random.Range(0, tiles.Length);
		
		if(used[type] > 0)
		{
			
			SetTileType(tile, type);
			used[type]--;
			
			tileSet = true;
			
		}
		
		if(!tileSet){SetTypeShuffle(tile);}
		
	}
	
	/// <summary>
	/// Counts ordered pairs of distinct free matching tiles and then halves the total. Example:
	/// three free tiles of type 5 give 6 ordered pairs, which is 3 moves.
	/// </summary>
	public virtual IEnumerator CountMoves (  ) 
	{
		
		yield return null;
		
		var freeTiles = 0;
		possibleMoves = 0;
		
		tile[] remainingTiles;
		remainingTiles = FindObjectsOfType(typeof(tile)) as tile[];
		if(remainingTiles.Length == 0 && !clear)
		{
			
			clear = true;
		    NotifyGameClear();
		    
		}
		
		tile[] remainingTiles2;
		remainingTiles2 = FindObjectsOfType(typeof(tile)) as tile[];
		
		foreach (tile td1 in remainingTiles)
		{
		
			if(td1.free){freeTiles++;}
			
		}
		
		foreach (tile td1 in remainingTiles)
		{
		
			foreach (tile td2 in remainingTiles2)
			{
		
				if(td1.gameObject != td2.gameObject && td1.free && td2.free && td1.type == td2.type){ possibleMoves++; }
				else if(td1.gameObject != td2.gameObject && td1.free && td2.free && td1.type>=34 && td1.type<=37 && td2.type>=34 && td2.type<=37){ possibleMoves++; }
				else if(td1.gameObject != td2.gameObject && td1.free && td2.free && td1.type>=38 && td1.type<=41 && td2.type>=38 && td2.type<=41){ possibleMoves++; }
			
				
			}
			
		}
		
		possibleMoves = possibleMoves/2;
		
		// The game is over when tiles remain with no move and no shuffles left, or when exactly
		// one tile is free.
		if(remainingTiles.Length > 0 && shuffles == 0 && possibleMoves == 0){ SetGameOver(); }
	
		if(remainingTiles.Length > 0 && freeTiles == 1){ SetGameOver();}
				
		shuffleNedeed = shuffles > 0 && possibleMoves == 0;
		yield return null;
		
	}
	
	public virtual void SetGameOver (  ) 
	{
		
		// With two tiles left, TryAvoidGameOver may move one and cancel the game over; otherwise
		// the gameOver flag makes the notification fire once.
		if(TryAvoidGameOver()){ return; }
		
		if(!gameOver)
		{
			
			gameOver = true;
			NotifyGameOver();
			
		}
		
	}
	
	/// <summary>
	/// When exactly two tiles remain, the first blocked one moves right by its width from its
	/// recorded position, its position is re-recorded and the method returns true. In every other
	/// case it returns false.
	/// </summary>
	public virtual bool TryAvoidGameOver (  ) 
	{
		
		tile[] remainingTiles;
		remainingTiles = FindObjectsOfType(typeof(tile)) as tile[];
		if(remainingTiles.Length == 2){	
		
		for(int i = 0; i<2; i++){
			
			if(!remainingTiles[i].free) 
			{
				
				remainingTiles[i].gameObject.transform.position = new Vector3(remainingTiles[i].position.x + remainingTiles[i].size.x, remainingTiles[i].position.y, remainingTiles[i].position.z);
				remainingTiles[i].SetPosition();
				return true;
				
			}
		
		}	
	}
		return false;
	}
	
	/// <summary>
	/// Marks the first free matching pair found in FindObjectsOfType order as hint tiles and plays
	/// the selection sound; if no pair exists, nothing changes. possibleMoves stays zero until the
	/// next CountMoves.
	/// </summary>
	public virtual void Hint (  ) 
	{
		
		var freeTiles = 0;
		possibleMoves = 0;
		
		tile[] remainingTiles;
		tile[] remainingTiles2;
		remainingTiles = FindObjectsOfType(typeof(tile)) as tile[];
		remainingTiles2 = FindObjectsOfType(typeof(tile)) as tile[];
		foreach (tile td1 in remainingTiles)
		{
			
			if(td1.free){freeTiles++;}
			
		}
		
		foreach (tile td1 in remainingTiles)
		{
		
			foreach (tile td2 in remainingTiles2)
			{
		
				if(td1.gameObject != td2.gameObject && td1.free && td2.free)
				{
					
					if(td1.type == td2.type)
					{
						
						SetHintTiles(td1.gameObject, td2.gameObject);
						PlaySound(1);
						return;
						
					}
					else if(td1.type>=34 && td1.type<=37 && td2.type>=34 && td2.type<=37)
					{
						
						SetHintTiles(td1.gameObject, td2.gameObject);
						PlaySound(1);
						return;
						
					}
					else if(td1.type>=38 && td1.type<=41 && td2.type>=38 && td2.type<=41)
					{
						
						SetHintTiles(td1.gameObject, td2.gameObject);
						PlaySound(1);
						return;
						
					}
					
				}
			
				
			}
			
		}
		
		
		
	}
	
	/// <summary>
	/// Sound ids: 1 is selection, 2 a cleared match, 3 a selection error and 4 a shuffle; any other
	/// id plays nothing.
	/// </summary>
	public virtual void PlaySound ( int soundID  ) 
	{
		
		switch(soundID)
		{
		    case 1:
		        audio.PlayOneShot(selection);
		        break;
		    case 2:
		        audio.PlayOneShot(clearTile);
		        break;
		    case 3:
		        audio.PlayOneShot(selectionError);
		        break;
		    case 4:
		        audio.PlayOneShot(shuffle);
		        break;
		}
		
	}
	
	public virtual bool IsHintTile ( GameObject tile  ) 
	{
		
		return hintTileOne == tile || hintTileTwo == tile;
		
	}
	
	public virtual void SetHintTiles ( GameObject tileOne, GameObject tileTwo  ) 
	{
		
		hintTileOne = tileOne;
		hintTileTwo = tileTwo;
		SetHintUnavailable();
		
	}
	
	public virtual void ResetHintTiles (  ) 
	{
		
		hintTileOne = null;
		hintTileTwo = null;
		SetHintAvailable();
		
	}
	
	public virtual void SetHintAvailable (  ) 
	{
		
		hintAvailable = true;
		
	}
	
	public virtual void SetHintUnavailable (  ) 
	{
		
		hintAvailable = false;
		
	}
	
	public virtual bool IsHintAvailable (  ) 
	{
		
		return hintAvailable;
		
	}
	
	/// <summary>
	/// Broadcasts the hint use, decrements hints and clears the hint tiles, which makes hints
	/// available again.
	/// </summary>
	public virtual void NotifyHintUsed (  ) 
	{
		
		SendMessage("OnHintUsedDelegate");
		DecreaseHints();
		ResetHintTiles();
		
	}
	
	public virtual void DecreaseHints (  ) 
	{
	
		hints--;
		
	}
	
	public virtual tile[] RemainingTiles (  ) 
	{
		
		return FindObjectsOfType(typeof(tile)) as tile[];
		
	}

}
