/*
 * Keeps a CasualMahjongContext present. On Awake it searches the scene for one and instantiates
 * the prefab only if none is found.
 */
using UnityEngine;

namespace QuaneLio.Games.CasualMahjong.Context
{
	public class CasualMahjongContextReference : MonoBehaviour
	{
		public CasualMahjongContext CasualMahjongContextPrefab;
		
		public CasualMahjongContextReference()
		{
		}
		
		private void Awake()
		{
			var context = FindObjectOfType<CasualMahjongContext>();
			if(context == null)
			{
				Instantiate(this.CasualMahjongContextPrefab);
			}
		}
	}
}
