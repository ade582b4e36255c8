/// <summary>
/// The holder a modal is opened in (its parent UI): when the modal it holds closes, it plays the
/// default close sound, unless the modal turned PlayDefaultSounds off before closing.
/// </summary>
public class UIModalContainer : UIBase
{
	private bool m_playDefaultSounds = true;

	public bool PlayDefaultSounds
	{
		get { return m_playDefaultSounds; }
		set { m_playDefaultSounds = value; }
	}

	public override void OnChildHiding(UIBase child)
	{
		base.OnChildHiding(child);
		if (m_playDefaultSounds)
		{
			UIBridgeCode.PlayDefaultCloseModalSound();
		}
	}
}
