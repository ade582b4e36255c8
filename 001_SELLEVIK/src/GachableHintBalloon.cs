/*
 * Drives a hint balloon that can show several content panels: gacha, monster, evolve, attribute,
 * mission or anniversary, tower, divine and movie gacha. Each panel is a child object that its own
 * setter switches on and fills from labels or textures. These methods only ever switch content
 * panels on; TurnOffBalloons hides just the three pointer objects. SetPositionByPositionId picks a
 * left, right or centre pointer and moves the container to match. Each time the component is
 * enabled it replays the pop animation, and SetballoonSlideUp moves the whole balloon upward at
 * most once.
 */
using UnityEngine;

public class GachableHintBalloon : MonoBehaviour {

  [SerializeField]
  GameObject Gacha;
  [SerializeField]
  UILabel GachaTopText;
  [SerializeField]
  UILabel GachaBottomText;

  [SerializeField]
  GameObject Monster;
  [SerializeField]
  UILabel monsterTopText;
  [SerializeField]
  UILabel monsterBottomText;

  [SerializeField]
  UILabel m_evolveTopText;
  [SerializeField]
  UILabel m_evolveBottomText;

  [SerializeField]
  GameObject AttributeObj;
  [SerializeField]
  UISprite AttributeSpr;
  [SerializeField]
  UILabel AttributeStageNameText;
  [SerializeField]
  UILabel AttributeStageText;

  [SerializeField]
  GameObject m_cmMissionObj;
  [SerializeField]
  UILabel m_cmMissionCenterLabel;
  [SerializeField]
  UILabel m_cmMissionTopLabel;
  [SerializeField]
  UILabel m_cmMissionBottomLabel;
  [SerializeField]
  UITexture m_cmMissionTexture;

  [SerializeField]
  GameObject Container;
  [SerializeField]
  GameObject balloonCenter;
  [SerializeField]
  GameObject balloonLeft;
  [SerializeField]
  GameObject balloonRight;
  /// <summary>
  /// Not serialized; SetMonterTextureByMonsterID fills it from the monster panel's child named
  /// Reward_Monster.
  /// </summary>
  UITexture MonsterTexture;

  [SerializeField]
  GameObject m_Tower;
  [SerializeField]
  UITexture m_TowerTexture;

  [SerializeField]
  GameObject m_Divine;
  [SerializeField]
  UILabel m_DivineTopLabel;
  [SerializeField]
  UILabel m_DivineBottomLabel;

  [SerializeField]
  GameObject m_MovieGacha;
  [SerializeField]
  UITexture m_MovieGachaTexture;

  /// <summary>
  /// Prefix for the attribute sprite; SetAttributeActive appends the type number, so type 3 gives
  /// "MonsterAttribute_3".
  /// </summary>
  string m_AttrSpriteName = "MonsterAttribute_";
  /// <summary>
  /// Upward slide distance in local units. SetballoonSlideUp sets it to -1 after its first call,
  /// which turns later calls into no-ops.
  /// </summary>
  float m_slideUpOffset = 50f;

  /// <summary>
  /// The numeric values are the ints that SetPositionByPositionId compares against.
  /// </summary>
  public enum PositionID
  {
    CENTER = 0,
    LEFT = 1,
    RIGHT = 2,
  }

	public void SetMonsterActive()
	{
		Monster.SetActive(true);
	}

	public void SetMonterTextureByMonsterID( int _monsterID )
	{
		GameObject targetObj = null;
		if( Monster != null )
		{
			// The texture is looked up by child name on every call and then cached in
			// MonsterTexture.
			targetObj = Monster.transform.FindChild( "Reward_Monster" ).gameObject;
		}

		if( targetObj != null )
		{
			MonsterTexture = targetObj.GetComponent< UITexture >();
			MonsterManager.SetMonsterIconTexture( _monsterID, MonsterTexture );
		}
	}

    public void SetDivineBalloon()
    {
        m_Divine.SetActive(true);
    }

    /// <summary>
    /// A null argument leaves that label's current text in place, so one line can be updated
    /// without touching the other.
    /// </summary>
    public void SetDivineText(string top, string bot)
    {
        if (top != null)
        {
            m_DivineTopLabel.text = top;
        }

        if (bot != null)
        {
            m_DivineBottomLabel.text = bot;
        }
    }

  public void SetTowerBalloon(int _monsterID)
  {
    m_Tower.SetActive(true);
    MonsterManager.SetMonsterIconTexture(_monsterID, m_TowerTexture);
  }

  public void SetCMBalloon()
  {
    m_cmMissionObj.SetActive(true);
    // Shares its panel and texture slot with SetAnniversaryBalloon and Set20GachaBalloonAnim; only
    // the texture file differs, so whichever runs last decides the image.
    string file = "gacha_20_balloon";
    SetBalloonTexture(file, m_cmMissionTexture);
  }

  public void SetAnniversaryBalloon()
  {
	  m_cmMissionObj.SetActive(true);
	  string file = "gacha_70_balloon";
	  SetBalloonTexture(file, m_cmMissionTexture);
  }

  public void SetMovieGachaBalloon()
  {
    m_MovieGacha.SetActive(true);
    SetBalloonTexture("gacha_movie_balloon", m_MovieGachaTexture);
  }

  /// <summary>
  /// ガチャ吹き出しを表示する(Animation必要)
  /// gacha.csから直接参照しているので名前は変更できません。
  /// </summary>
  public void SetMovieGachaBalloonAnim()
  {
    // The guard skips reactivation and the texture reload while the panel is already showing.
    if (!m_MovieGacha.activeSelf)
    {
      m_MovieGacha.SetActive(true);
      SetBalloonTexture("gacha_movie_balloon", m_MovieGachaTexture);
    }
  }

  /// <summary>
  /// Uses the same already-visible guard as SetMovieGachaBalloonAnim, here applied to the mission
  /// panel with the 20-gacha texture.
  /// </summary>
  public void Set20GachaBalloonAnim()
  {
    if (!m_cmMissionObj.activeSelf)
    {
      m_cmMissionObj.SetActive(true);
      string file = "gacha_20_balloon";
      SetBalloonTexture(file, m_cmMissionTexture);
    }
  }

  /// <summary>
  /// Null arguments keep the existing text, as in SetDivineText.
  /// </summary>
  public void SetMonsterText(string top, string bot)
  {
    if (top != null)
    {
      monsterTopText.text = top;
    }

    if (bot != null)
    {
      monsterBottomText.text = bot;
    }
  }

  public void SetEvolveText( string top, string bot )
  {
    if (top != null)
    {
      m_evolveTopText.text = top;
    }

    if (bot != null)
    {
      m_evolveBottomText.text = bot;
    }
  }

  /// <summary>
  /// Unlike the paired setters, this writes null through as the text; it only skips the write when
  /// the label reference itself is missing.
  /// </summary>
  public void SetBottomText(string text)
  {
    if (monsterBottomText != null)
    {
      monsterBottomText.text = text;
    }
  }

  //左右中央のバルーンを両方消す
  public void TurnOffBalloons()
  {
    balloonCenter.SetActive(false);
    balloonLeft.SetActive(false);
    balloonRight.SetActive(false);
  }

  /// <summary>
  /// Left and right hide the centre pointer, show their side pointer, and move the container 88
  /// units sideways and 16 down. Centre only moves the container back to the origin; it does not
  /// re-show the centre pointer. Any other value changes nothing.
  /// </summary>
  public void SetPositionByPositionId(int _pos)
  {
    if (_pos == (int)PositionID.LEFT)
    {
      balloonCenter.SetActive(false);
      balloonLeft.SetActive(true);
      Vector3 v = new Vector3(-88, -16, 0);
      Container.transform.localPosition = v;
    }
    else if (_pos == (int)PositionID.RIGHT)
    {
      balloonCenter.SetActive(false);
      balloonRight.SetActive(true);
      Vector3 v = new Vector3(88, -16, 0);
      Container.transform.localPosition = v;
    }
    else if (_pos == (int)PositionID.CENTER)
    {
      Vector3 v = new Vector3(0, 0, 0);
      Container.transform.localPosition = v;
    }
  }

	public void SetGachaActive()
	{
		Gacha.SetActive( true );
	}

  public void SetGachaActiveAndText(string top, string bottom)
  {
    Gacha.SetActive(true);
    GachaTopText.text = top;
    GachaBottomText.text = bottom;
  }

  public void SetAttributeActive(int _type, string _toptext, string _areaname)
  {
    AttributeObj.SetActive(true);
    // Example: _type 2 selects sprite "MonsterAttribute_2".
    AttributeSpr.spriteName = m_AttrSpriteName + _type;
    AttributeStageText.text = _toptext;
    AttributeStageNameText.text = _areaname;
  }

	public void SetAnimation()
	{
		// ontweenid1133内で非アクティブになるとオブジェクトが重なるため先にアニメーションさせる
		Animation anime = base.gameObject.GetComponentInChildren<Animation>();
		anime.Play( "GachableHintBalloon02" );
	}

  /// <summary>
  /// Replays the pop animation every time the balloon object becomes active again.
  /// </summary>
  public void OnEnable()
  {
    SetAnimation();
  }

  void SetBalloonTexture(string File, UITexture Tex)
  {
    // The texture is fetched by file name from the tutorial asset group.
    Tex.mainTexture =
        AssetManager.Tutorial.GetTexture(File);
  }

  public void SetballoonSlideUp()
  {
    // On the first call the balloon tweens up by 50 units over 1 second with cubic ease-in-out.
    if (m_slideUpOffset > 0)
    {
        iTween.MoveTo(base.gameObject, iTween.Hash(
             "y", base.gameObject.transform.localPosition.y + m_slideUpOffset,
             "islocal", true,
             "time", 1.0f,
             "easeType", iTween.EaseType.easeInOutCubic));
    }
      // Runs whether or not the tween ran, so every call after the first skips the slide.
      m_slideUpOffset = -1;
  }
}
