/*
 * Returns the layout filename of the current campaign's current level, read again on every access
 * through the game manager's campaign manager. The MahjongContextBase it reads through is found in
 * the scene on first use and then cached.
 */
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Utils;
using QuaneLio.MahjongBase.Context;
using UnityEngine;

public class GameLayoutManager : MonoBehaviour
{
	private MahjongContextBase _mahjongContext;
	
	public string CurrentLayoutFilename
	{
		get { return GetCurrentLayoutFilename(); }
	}

	private string GetCurrentLayoutFilename()
	{
		return currentCampaign.CurrentLevel.Layout;
	}
	
	Campaign currentCampaign
	{
		get { return campaignManager.CurrentCampaign; }
	}

	private CampaignManager campaignManager
	{
		get { return MahjongContext.GameManager.CampaignManager; }
	}

	private MahjongContextBase MahjongContext
	{
		get
		{
			if (_mahjongContext == null)
			{
				_mahjongContext = FindObjectOfType<MahjongContextBase>();
			}
			return _mahjongContext;
		}
	}
}
