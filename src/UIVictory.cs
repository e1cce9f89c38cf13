/*
 * Fills the victory panel from one VictoryInfo when Show activates it, and sends the collected
 * gold and crystal to analytics. The skip button turns off counting on both counters, and the
 * continue button calls the game manager's LeaveLevel.
 */
using UnityEngine;

/// <summary>
/// Victory screen; the rewards it lists were already paid when it opens.
/// </summary>
public class UIVictory : MonoBehaviour {

	// set from editor
	public GameObject starBlock;
	public UISprite[] stars;
	public UILabel killedLabel;
	public UILabel elixirLabel;
	public UICountLabel collectedGold;
	public UICountLabel collectedCrystal;
	public UILabel bonusLabel;
	public UILabel starBonusLabel;
	public UILabel openedSkillsLabel;

	public void Show(VictoryInfo info) {
		gameObject.SetActive(true);

		// Scouting levels have no stars.
		starBlock.SetActive(!info.IsMovement);
		for (int i = 0; i < stars.Length; i++) {
			// With starCount 2 and three sprites, the first two show "star" and the third
			// "star_empty".
			stars[i].spriteName = i < info.starCount ? "star" : "star_empty";
		}
		killedLabel.text = info.killed.ToString();
		elixirLabel.text = string.Format("{0}/{1}", info.elixirTaken, info.elixirTotal);
		collectedGold.Count = (int)info.collected.gold;
		collectedCrystal.Count = (int)info.collected.crystal;
		bonusLabel.text = info.bonus.ToString();

		Cash starBonus = new Cash();
		foreach (Cash bonus in info.starBonus) {
			// Null entries are skipped, so the label sums only the bonuses present.
			if (bonus != null) {
				starBonus += bonus;
			}
		}
		starBonusLabel.text = starBonus.ToString();

		string opened = string.Empty;
		foreach (Skill skill in info.openedSkills) {
			// "New: " goes before the first caption and ", " before each later one; with no skills
			// the label is empty.
			opened += (opened.Length > 0 ? ", " : "New: ") + skill.caption;
		}
		openedSkillsLabel.text = opened;

		Analytics.Event("MissionReward:Gold", BaseGameManager.level.EventPrefix, "Won", (int)info.collected.gold);
		Analytics.Event("MissionReward:Crystal", BaseGameManager.level.EventPrefix, "Won", (int)info.collected.crystal);
	}

	public void OnSkipClick() {
		collectedGold.CountingEnabled = false;
		collectedCrystal.CountingEnabled = false;
	}

	public void OnContinueClick() {
		BaseGameManager.instance.LeaveLevel(true);
	}
}
