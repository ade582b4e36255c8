/*
 * A row in the party ranking that extends the base ranking build with the ranked deck's monsters.
 * When the ranking data has no deck, or its rank or score is zero or below, the monster slots are
 * hidden and the name moves to the no-monster position. Otherwise each icon slot shows the deck
 * monster's icon and a border chosen by its attribute and its ExUnlock flag. Initialize and
 * OnUpdateData only pass through to the base class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ListPartPartyRanking : ListPartRankingBase
{
	#region Field
	[HeaderAttribute("Party Ranking Parts")]
	[SerializeField]
	Transform m_noMonsterNameLocator = null;

	[SerializeField]
	Transform m_nameHolder = null;

	[SerializeField]
	GameObject m_monsterHolder = null;

	[SerializeField]
	List<UITexture> MonsterIcons;

	[SerializeField]
	List<UISprite> MonsterBorders;

	[SerializeField]
	List<UISprite> MonsterAwakens;

	#endregion Field

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null)
	{
		base.OnUpdateData(data, cb);
	}

	protected override void BuildRanking()
	{
		base.BuildRanking();

		// Example: a rank of 0 or a score of 0 hides the monsters, even when a deck exists.
		if (!RD.HasDeck() || RD.rank <= 0 || RD.score <= 0)
		{
			m_monsterHolder.SetActive(false);

			// 名前の位置を調整
			m_nameHolder.localPosition = m_noMonsterNameLocator.localPosition;

			return;
		}

		// モンスター情報を表示
		for (int i = 0; i < MonsterIcons.Count; ++i)
		{
			// These defaults stay for slots with no detail, a locked monster, or a deck id of 0.
			int  attribute  = 0;
			bool isExTrain
				= false;

			List< RankingUserMonsterDetail > monsterDetails
				= RD.monsterDetail;

			// MonsterIcons, MonsterBorders, MonsterAwakens and deckMonsterIds are read by the same
			// index, so the last three need at least as many entries as MonsterIcons.
			if (monsterDetails != null
			&&  i >= 0 && i < monsterDetails.Count
			&&  RD.deckMonsterIds[ i ] > 0)
			{
				RankingUserMonsterDetail monsterDetail
					=
						monsterDetails[ i ];

				if (monsterDetail != null)
				{
					isExTrain
						=
							 monsterDetail.ExUnlock;

					if (monsterDetail.Unlock)
					{
						MonsterTable.MonsterData monsterData
							=
								MasterDataAssets
								.GetMonsterRecord
								(
									 RD.deckMonsterIds[ i ]
								);

						if (monsterData != null)
						{
							attribute
								=
									 monsterData.Attribute;
						}
					}
				}
			}

			MonsterManager.SetMonsterBorderTexture(attribute, MonsterBorders[ i ], MonsterAwakens[ i ], isExTrain);

			MonsterManager.SetMonsterIconTexture(RD.deckMonsterIds[ i ], MonsterIcons[ i ]);
		}
	}
}
