/*
 * Plays the gacha reveal: rock objects step up one rarity per particle cycle, from the minimum
 * rarity to the pulled monster's rarity. Then the monster and the matching star effect appear, and
 * the flow moves to the next screen or the result modal. Update calls whatever method Process
 * holds, so the screen runs as a small state machine: ProcessNormal runs the staged animation,
 * ProcessSkip jumps straight to the final state, ProcessCheckEnd waits CallEndTime seconds and
 * leaves, and ProcessEnd does nothing. Initialize reads the rarity range and monster id from its
 * data and must run before the first Update so that Process is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenGachaAnimation : UIScreen
{
    [SerializeField]
    private float waitDelay = 0.2f;

    [SerializeField]
    private List<GameObject> ListRock = new List<GameObject>();
    [SerializeField]
    private List<ParticleSystem> ListStars = new List<ParticleSystem>();
    [SerializeField]
    private float CallEndTime = 1.0f;

    [SerializeField]
    private GameObject goMonsterRoot;

    [SerializeField]
    private GameObject goBtnSkip;

    [SerializeField]
    private Tortador.TortadorShake boulderShake;
    [SerializeField]
    private ParticleSystem particleRoot;
    [SerializeField]
    private ParticleSystem particleSkip;

    [SerializeField]
    private float param_ChangeRockTimeMin = 1.5f;
    [SerializeField]
    private float param_ChangeRockTimeMax = 1.6f;

    [SerializeField]
    private UITexture goMonsterImg;

    /// <summary>
    /// Defaults used when s_MonsterResultId is not positive; otherwise Initialize replaces both.
    /// Rock and star lists are indexed by rarity minus one.
    /// </summary>
    private int param_RareMin = 1;
    private int param_RareResult = 2;

    /// <summary>
    /// Current state handler called from Update; OnSkip, ProcessSkip, ProcessNormal and
    /// ProcessCheckEnd switch it.
    /// </summary>
    private System.Action Process = null;
    private bool m_bIsOnce = false;
    private float m_fWaitCounter = 0;
    private float m_fEndCounter = 0;

    /// <summary>
    /// Guards the rarity step so it happens once per particle cycle; TriggerAnimation clears it
    /// when the next cycle starts.
    /// </summary>
    private bool m_bIsChangeRock = false;
    private int m_sRareNow = 0;

    /// <summary>
    /// m_fWaitCounter only has to pass waitDelay, so it stops growing once it reaches 100 seconds.
    /// </summary>
    private const float COUNT_LIMIT = 100.0f;

    /// <summary>
    /// Only switches the state; the skip itself happens on the next Update in ProcessSkip.
    /// </summary>
    public void OnSkip()
    {
        Process = ProcessSkip;
    }

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        //パラムセット
        if( (int)data["s_MonsterResultId"] > 0 )
        {
            // Only a positive s_MonsterResultId sets the range: s_RarityMin comes from the data,
            // and the result rarity comes from the monster's master data.
            monsterMasterData master = masterDataManager.Instance.getMonsterMasterData((int)data["s_MonsterResultId"]);
            param_RareMin = (int)data["s_RarityMin"];
            param_RareResult = master.Rare;


            if (goMonsterImg != null)
            {
                MonsterManager.SetMonsterTexture((int)data["s_MonsterResultId"], goMonsterImg);
            }
        }

        if ( particleRoot != null )
        {
            particleRoot.Stop();
        }

        if ( particleSkip != null )
        {
            particleSkip.Stop();
        }

        if ( goMonsterRoot != null )
        {
            goMonsterRoot.SetActive( false );
        }

        if( goBtnSkip != null )
        {
            goBtnSkip.SetActive( true );
        }

        // The staged animation starts with the first Update after this.
        Process = ProcessNormal;

        UIManager.ShowCommonWindow("BackgroundWindow");

        // Shows only the rock for the starting rarity; with param_RareMin 2, only ListRock[1]
        // stays active.
        for ( int i = 0; i < ListRock.Count; i ++ )
        {
            if (ListRock[i] != null)
            {
                ListRock[i].SetActive(i == (param_RareMin - 1));
            }
        }
    }

    public void Update()
    {
        Process();
    }

    private void ProcessEnd()
    {
        //何もしない
    }

    private void ProcessCheckEnd()
    {
        // Counts seconds since the final state began; both ProcessNormal and ProcessSkip reset it
        // to 0 before switching here.
        m_fEndCounter += Time.deltaTime;

        // s_PlaySoul is tested before s_PlayOrb, so when both are true only the soul screen opens;
        // both keys must hold bools.
        if( m_fEndCounter >= CallEndTime )
        {
            //レア結果に応じて移動
            if( (bool)m_data["s_PlaySoul"] )
            {
                //ソウルへ
                UIManager.ChangeScreen("ScreenGachaSoulAnimation", m_data);
            }
            else if ((bool)m_data["s_PlayOrb"])
            {
                //オーブへ
                UIManager.ChangeScreen("ScreenGachaManaAnimation", m_data);
            }
            else
            {
                EndGacha();
            }

            // Switching to ProcessEnd makes this exit run once rather than every frame.
            Process = ProcessEnd;
        }
    }

    /// <summary>
    /// Runs for a single frame: stops the staged animation, shows the monster, rock and stars for
    /// the result rarity, then hands over to ProcessCheckEnd.
    /// </summary>
    private void ProcessSkip()
    {
        if ( particleSkip != null )
        {
            particleSkip.Play();
        }

        if ( goBtnSkip != null )
        {
            goBtnSkip.SetActive( false );
        }

        if ( boulderShake != null )
        {
            boulderShake.isPlay = false;
        }

        if ( particleRoot != null )
        {
            particleRoot.Stop();
            particleRoot.time = 0;
        }

        if ( goMonsterRoot != null )
        {
            goMonsterRoot.SetActive( true );
        }

        for ( int i = 0; i < ListRock.Count; i ++ )
        {
            if (ListRock[i] != null)
            {
                ListRock[i].SetActive(i == (param_RareResult - 1));
            }
        }

        for ( int i = 0; i < ListStars.Count; i ++ )
        {
            if (ListStars[i] != null)
            {
                if (i == (param_RareResult - 1))
                {
                    ListStars[i].gameObject.SetActive(true);
                    ListStars[i].Play();
                }
                else
                {
                    ListStars[i].gameObject.SetActive(false);
                }
            }
        }

        m_fEndCounter = 0;
        Process = ProcessCheckEnd;
    }

    private void ProcessNormal()
    {
        if ( m_fWaitCounter < COUNT_LIMIT )
        {
            m_fWaitCounter += Time.deltaTime;
        }

        // Once waitDelay has passed, the shake and particles start a single time and the current
        // rarity begins at param_RareMin.
        if ( m_fWaitCounter >= waitDelay && m_bIsOnce == false )
        {
            m_bIsOnce = true;

            if ( boulderShake != null )
            {
                boulderShake.isPlay = true;
            }

            if ( particleRoot != null )
            {
                particleRoot.Play();
            }
            m_sRareNow = param_RareMin;

            if ( boulderShake != null )
            {
                boulderShake.gameObject.SetActive( true );
            }
            
        }

        if ( particleRoot != null )
        {
            //時間になったら
            if ( particleRoot.time >= param_ChangeRockTimeMin &&
                 particleRoot.time < param_ChangeRockTimeMax &&
                 m_bIsChangeRock == false )
            {
                // Inside the change window the rarity goes up one step. With param_RareMin 2 and
                // param_RareResult 4, the first two cycles give 3 and 4 with the skip button still
                // shown. The third gives 5, which shows goMonsterRoot, hides the skip button and
                // keeps rock index 3.
                m_bIsChangeRock = true;
                m_sRareNow ++;

                //変えたのが最終形態なら手前の石を消す
                if ( goMonsterRoot != null )
                {
                    goMonsterRoot.SetActive( m_sRareNow > param_RareResult );
                }

                //変えたのが最終形態なら
                if ( goBtnSkip != null )
                {
                    goBtnSkip.SetActive( m_sRareNow <= param_RareResult );
                }

                // Clamping keeps the rock at the result rarity on that extra reveal cycle.
                int rarity = Mathf.Min(m_sRareNow, param_RareResult );
                for ( int i = 0; i < ListRock.Count; i ++ )
                {
                    if (ListRock[i] != null)
                    {
                        ListRock[i].SetActive(i == (rarity - 1));
                    }
                }
            }

            //時間をリセットしてアニメーションさせる
            if ( particleRoot.time >= particleRoot.duration )
            {
                // The particle system is rewound by hand at the end of each cycle so the change
                // window can match again.
                particleRoot.Stop();
                particleRoot.time = 0;

                //変換用の石終了で終わり
                if ( param_RareResult >= m_sRareNow )
                {
                    // Still at or below the result: start another cycle; past it: show the
                    // result's stars and wait for the exit.
                    TriggerAnimation();
                }
                else
                {
                    //最終形態ならアニメーションを見せる
                    for ( int i = 0; i < ListStars.Count; i ++ )
                    {
                        if (ListStars[i] != null)
                        {
                            if (i == (param_RareResult - 1))
                            {
                                ListStars[i].gameObject.SetActive(true);
                                ListStars[i].Play();
                            }
                            else
                            {
                                ListStars[i].gameObject.SetActive(false);
                            }
                        }
                    }

                    m_fEndCounter = 0;
                    Process = ProcessCheckEnd;
                }
            }
        }
    }

    /// <summary>
    /// Restarts the shake and particles for the next cycle and rearms the rarity step.
    /// </summary>
    private void TriggerAnimation()
    {
        if ( boulderShake != null )
        {
            boulderShake.isPlay = true;
        }

        if ( particleRoot != null )
        {
            particleRoot.Play();
        }

        m_bIsChangeRock = false;
    }


    /// <summary>
    /// Ignores the modal's result; during a tutorial it goes to the world map, otherwise back to
    /// the gacha top.
    /// </summary>
    private void ReturnToMonsterTop( Dictionary<string, object> param )
    {
        if (TutorialManager.IsTutorialExists())
        {
            UIManager.ChangeScreen("ScreenWorldMap");
        }
        else
        {
            UIManager.ChangeScreen("ScreenGachaTop");
        }
    }

    private void EndGacha()
    {
        //終了
        if (goMonsterRoot != null)
        {
            goMonsterRoot.SetActive(true);
        }

        // Monster data is refreshed before the lookup by s_UserMonsterId, and the modal gets
        // IsGacha only outside the tutorial.
        MonsterManager.UpdateMonsterData();
        userMonsterData data = MonsterManager.GetMonsterDataByUniqueID( (int)m_data["s_UserMonsterId"] ).data;

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("monster:userMonsterData", data );

        if( !TutorialManager.IsTutorialExists() )
        {
            param.Add("IsGacha", true);
        }

        UIManager.ShowModal("ModalMonsterInformation", param, (exit) =>
        {
            ReturnToMonsterTop (exit);
        });
    }


}
