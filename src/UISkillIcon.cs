/*
 * Shows one skill as a tappable cell with an icon, a lock or premium badge and a new marker. It
 * passes the tapped skill to a shared details panel. SetSkill stores the skill and the panel, then
 * calls Init; a null id blanks the cell and disables its collider. A static field tracks the
 * centered icon so that one highlight is on at a time.
 */
using UnityEngine;

public class UISkillIcon : GameStart {

	public UISprite icon;
	public UISprite lockIcon;
	public UISprite newIcon;
	public GameObject highlight;

	private Skill skill;
	private UISkillSetter skillDetails;

	private static UISkillIcon currentCentered = null;

	public override void Init()
	{
		if (skill == null)
		{
			icon.gameObject.SetActive(false);
			lockIcon.gameObject.SetActive(false);
			newIcon.gameObject.SetActive(false);
			highlight.SetActive(false);
			GetComponent<Collider2D>().enabled = false;
			return;
		}

		// A cell left blank by an earlier null skill shows its icon and takes taps again.
		icon.gameObject.SetActive(true);
		GetComponent<Collider2D>().enabled = true;
		UIPowerButton.SetIcon( icon, skill.id, skill.IsUsable );
		
		// Premium skills keep the badge even when usable, and premium is checked first when
		// choosing the sprite.
		lockIcon.gameObject.SetActive(!skill.IsUsable || skill.IsPremium);


        if (skill.IsPremium)
        {
            lockIcon.spriteName = "premium";
        }
        else if (skill.IsLocked)
        {
            lockIcon.spriteName = "lock";
        }
        else
        {
			lockIcon.spriteName = "lock_open";
        }

		
		newIcon.gameObject.SetActive(skill.IsNew);
	}
	
	public void SetSkill(string id, UISkillSetter skillDetails)
	{
		this.skillDetails = skillDetails;
		skill = id == null ? null : Skills.Get(id);
		Init();
	}
	
	public void Activate()
	{
		// The static field spans all icons, so the previous icon's highlight is cleared before
		// this one is lit.
		if (currentCentered != null)
		{
			currentCentered.highlight.SetActive(false);
		}
		
		highlight.SetActive(true);
		currentCentered = this;

		// This needs SetSkill to have run first, since that is where skillDetails is assigned.
		skillDetails.SetSkill(skill);
	}
	
	void OnClick ()
	{
		Activate();
	}
}
