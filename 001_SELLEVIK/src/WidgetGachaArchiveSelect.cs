/*
 * One selectable row in a gacha archive list, built from the "GachaData" archive entry and an
 * optional "bgTexture". Regular entries show one monster icon per image slot and use the passed
 * texture for both banner halves. Recommended entries load their own downloaded banner, waiting in
 * a coroutine if the download has not finished. A tap clears the entry's new flag and reports its
 * theme id as a string under "GachaId" to the widget's callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WidgetGachaArchiveSelect : UICommonWidget
{
	[SerializeField]
	private UILabel m_gachaName;
	
	[SerializeField]
	private UILabel m_buttonLbl;
	
	[SerializeField]
	private UITexture[] m_monsterImages;
	
	[SerializeField]
	private UITexture m_bannerTex;
	
	[SerializeField]
	private UITexture m_bannerRightTex;
	
	[SerializeField]
	private GameObject m_newObj;
	
	[SerializeField]
	private GameObject m_gachaBadge;
	
	[SerializeField]
	private UILabel m_gachaBadgeAmount;
	
	private GachaArchiveListData m_archiveData;
	
	private Texture m_bgTexture;
	
	public override void Initialize (Dictionary<string, object> data,Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		
		m_archiveData = UIUtil.GetData <GachaArchiveListData>(data, "GachaData", null);
		m_bgTexture = UIUtil.GetData<Texture>(data,"bgTexture",null);
		
		if(m_archiveData != null)
		{
			SetData();
		}
	}
	
	/// <summary>
	/// Re-reads both values so a reused row can show a different archive; a null entry leaves the
	/// previous display as it was.
	/// </summary>
	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null)
	{
		base.OnUpdateData (data, cb);
		
		m_archiveData = UIUtil.GetData <GachaArchiveListData>(data, "GachaData", null);
		m_bgTexture = UIUtil.GetData<Texture>(data,"bgTexture",null);
		
		if(m_archiveData != null)
		{
			SetData();
		}
	}
	
	public void OnTapSelection()
	{
		// Without a callback the tap does nothing, not even clearing IsNew.
		if(m_callback != null)
		{
			m_archiveData.IsNew = false;
			
			Dictionary<string,object> args = new Dictionary<string, object>();
			args.Add("GachaId",m_archiveData.GachaThemeId.ToString());
			m_callback(args);
		}
	}
	
	private void SetData()
	{
		UIUtil.SetText(m_gachaName,m_archiveData.GachaArchiveTitle);
		
		m_buttonLbl.text = UIUtil.Format(UIManager.LocalizeKey("ARCHIVE_SELECT_BUTTON"),m_archiveData.GachaArchiveDetail);
		
		if(m_archiveData.IsNew)
		{
			m_newObj.SetActive(true);
		}
		else
		{
			m_newObj.SetActive(false);
		}
		
		SetBadge();
		
		if(!m_archiveData.IsRecommend)
		{
			// Slot idx takes MonsterList[idx], and slots past the list are hidden; e.g. three
			// monsters in five slots hide slots 3 and 4. Null slots are skipped.
			if(m_monsterImages != null)
			{
				// モンスター取得
				for( int idx = 0; idx < m_monsterImages.Length; idx++ )
				{
					// 入っている番号でここでソートされている前提
					if(idx < m_archiveData.MonsterList.Count && m_monsterImages[idx] != null)
					{
						MonsterManager.SetMonsterIconTexture(m_archiveData.MonsterList[idx], m_monsterImages[idx]);
						m_monsterImages[idx].gameObject.SetActive(true);
					}
					else if(m_monsterImages[idx] != null)
					{
						m_monsterImages[idx].gameObject.SetActive(false);
					}
				}
			}
			
			// The background is applied only when both it and the main banner exist; the right
			// half is optional.
			if(m_bgTexture != null && m_bannerTex != null)
			{
				m_bannerTex.mainTexture = m_bgTexture;
				
				if(m_bannerRightTex != null)
				{
					m_bannerRightTex.mainTexture = m_bgTexture;
				}
			}
		}
		
		// Recommended entries ignore bgTexture and the monster icons. If the banner download is
		// still pending, WaitForBanner loads it once the download finishes.
		if(m_archiveData.IsRecommend && m_bannerTex != null)
		{
			if(m_archiveData.BannerDownloadFinished && !string.IsNullOrEmpty(m_archiveData.BannerPath))
			{
				m_bannerTex.mainTexture = AssetManager.LoadTexture(m_archiveData.BannerPath,1,1,TextureFormat.RGBA4444, false, false);
			}
			else
			{
				StartCoroutine(WaitForBanner());
			}
		}
	}
	
	/// <summary>
	/// The badge is hidden for every entry.
	/// </summary>
	private void SetBadge()
	{
		// バッジ撤去
		m_gachaBadge.SetActive(false);
	}
	
	
	private IEnumerator WaitForBanner()
	{
		// Polls once per frame until the download flag is set. It stops early if the entry is
		// replaced by null or is no longer recommended, which is why the condition is checked
		// again after the loop.
		while(m_archiveData != null && m_archiveData.IsRecommend && !m_archiveData.BannerDownloadFinished)
		{
			yield return null;
		}
		
		if(m_archiveData != null && m_archiveData.IsRecommend && m_archiveData.BannerDownloadFinished && !string.IsNullOrEmpty(m_archiveData.BannerPath))
		{
			m_bannerTex.mainTexture = AssetManager.LoadTexture(m_archiveData.BannerPath,1,1,TextureFormat.RGBA4444, false, false);
		}
	}
}
