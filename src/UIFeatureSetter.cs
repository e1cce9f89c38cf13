/*
 * Shows one upgradable feature's icon, description, next cost and level, and handles buying its
 * next level. SetFeature stores the feature and refreshes the view; Init and UpdateCost do the
 * same refresh, which does nothing until a feature is set. Buying checks that any related skill is
 * usable, then opens a purchase alert whose callback upgrades and refreshes the menu.
 */
using System;
using UnityEngine;

public class UIFeatureSetter : GameStart
{
	public UISprite icon;
	public UILabel details;
	public UILabel cost;
	public UILabel levelLabel;
	public UIProgressBar levelBar;
	public GameObject upgradeButton;

	protected Feature feature;

	bool IsSkillUsable
	{
		get
		{
			return Feature.GetSkill(feature.id).IsUsable;
		}
	}

	public override void Init ()
	{
		UpdateCost();
	}

	public void SetFeature(Feature feature)
	{
		this.feature = feature;
		UpdateCost();
	}

	public void UpdateCost()
	{
		if (feature == null)
			return;

		UIPowerButton.SetIcon(icon, feature.id, IsSkillUsable);

		details.text = feature.description;
		cost.text = feature.NextCost.ToString();
		levelLabel.text = String.Format("{0}/{1}", feature.Level, feature.MaxLevel);
		// The float cast makes level 2 of 5 give 0.4 rather than integer division's 0.
		levelBar.value = (float)feature.Level / feature.MaxLevel;
		levelBar.gameObject.SetActive(IsSkillUsable);
		upgradeButton.SetActive(!feature.IsMaxLevel);
	}

	public void OnBuyClick()
	{
		var skill = Feature.GetSkill(feature.id); 

		// Only ids that Skills counts as features are blocked while their skill is unusable.
		if (Skills.IsFeature(feature.id) && !skill.IsUsable)
		{
			UIAlert.ShowFormat("Skill locked", "You have to buy related skill {0} first.", skill.caption);
			return;
		}


		if (!AccountState.Cash.Has(feature.NextCost))
		{
			AudioManager.PlayButtonClickMinor();
		}

		AlertManager.Buy(feature.NextCost, "upgrade feature", new UIAlertButton(delegate {
			AudioManager.PlayUpgradeSound();
			Skills.Upgrade(feature.id);

			Menu.RefreshComponents();
		}));

	}
}
