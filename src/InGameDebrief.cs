/*
 * Runs the end-of-mission debrief screen. On start it computes the command-point rewards, credits
 * the whole total to the player at once, updates campaign progress and star records, and saves.
 * The panel is first pushed off by hidePos. After a short delay only its FG and BG children are
 * moved back into view, so the root stays offset, and Update watches that offset to re-run menu
 * auto-selection. A repeating DoScoreUpdate tick counts each score line up in turn and then swaps
 * promoted soldiers' rank icons, while a repeating UpdateBullets tick lights one star bullet or
 * badge per call. Dead soldiers can be revived for command points through a popup, and the forward
 * button snaps any unfinished counting before loading the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class InGameDebrief : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of the slide and colour-fade tweens used when the panel is shown or
    /// hidden.
    /// </summary>
    private const float elementHideTime = 0.35f;
    public Transform bullet1, bullet2, bullet3;
    public Transform soloBadgeOn, soloBadgeOff, hardcoreBadgeOn, hardcoreBadgeOff;
    public Transform missionSuccessText, mainMissionText, bonusMissionText, levelSuccessText, camoBonusText, missionTotalText, mainMissionScoreText, bonusMissionScoreText, levelSuccessScoreText, camoBonusScoreText, missionTotalScoreText, combatQuotesText, combatActualQuote;
    public Transform soldier1Bar, soldier2Bar, soldier3Bar;
    public Transform promoteRankParticle;
    public AudioClip bulletSound, promotionEffectAudio;
    public AudioSource counterAudio;
    public AudioClip resurrectSound, socialSound;

    /// <summary>
    /// Soldier bars whose rank changed during the mission, mapped to the new rank. The bars keep
    /// the old rank icon until DoPromotionEffects swaps it once the score counting ends.
    /// </summary>
    private Dictionary<Transform, SoldierStorage.SoldierRanks> promoDict = new Dictionary<Transform, SoldierStorage.SoldierRanks>();
    /// <summary>
    /// The soldiers shown on the bars, indexed 0 to 2 to match soldier1Bar to soldier3Bar.
    /// Resurrect and ResurrectSelectedSoldier index it with the 1-based soldier number minus one.
    /// </summary>
    private SoldierStorage.SoldierData[] soldierDatas;
    private SoldierStorage.SoldierRanks[] oldRanks;
    /// <summary>
    /// The 1-based soldier number chosen by Resurrect. ResurrectSelectedSoldier reads it later, so
    /// Resurrect must run first.
    /// </summary>
    private int resurrectSoldierNumber;
    /// <summary>
    /// Final per-line scores computed once by CalculateScores. The temp fields below hold the
    /// values currently displayed while they count up toward these.
    /// </summary>
    private int mainMissionScore;
    private int bonusMissionScore;
    private int levelSuccessScore;
    private int camoBonusScore;
    private int missionTotalScore;
    private int tempMainMissionScore;
    private int tempBonusMissionScore;
    private int tempLevelSuccessScore;
    private int tempCamoBonusScore;
    private int tempMissionTotalScore;
    /// <summary>
    /// How many star steps UpdateBullets has already shown. For 4 or 5 stars it jumps straight to
    /// the star count after the single badge step.
    /// </summary>
    private int bulletCounter;
    private bool isBulletShowStarted;
    /// <summary>
    /// Set once every counted line has reached its final value. ForwardButtonClicked checks it to
    /// decide whether the displayed numbers must be snapped.
    /// </summary>
    private bool isCountAnimationDone;
    private int levelNumber;
    private Transform forwardButton;
    private bool isForwardButtonClicked;

    private bool menuShown;
    private readonly string facebookImageURL = "http://studio.example/tinytroopers/images/screenshot_7.jpg";
    private readonly string tinyTroopersURL = "https://www.facebook.com/tinytroopers";
    private readonly string quoteStr = "\"";
    /// <summary>
    /// Each counting tick adds a random 3% to 6% of a line's final score. For example, a 1000-point
    /// line gains 30 to 59 per tick and reaches its end in about 17 to 34 ticks.
    /// </summary>
    private readonly float lowIntFactor = 0.03f;
    private readonly float highIntFactor = 0.06f;
    /// <summary>
    /// Interval in seconds between DoScoreUpdate ticks.
    /// </summary>
    private readonly float scoreUpdateDelay = 0.05f;
    /// <summary>
    /// Total time over which the earned stars are revealed. It is divided by the star count, so 2
    /// stars are shown 0.5 s apart.
    /// </summary>
    private readonly float bulletsShowTimeFrame = 1.0f;
    /// <summary>
    /// Offset applied to the root transform to hide the panel. It stays applied while the debrief
    /// is visible, because ShowAllElements moves only the children back.
    /// </summary>
    private readonly Vector3 hidePos = new Vector3(0.0f, -250.0f, 0.0f);
    private readonly float murphyShowTime = 1.5f;
    private Vector3 originalPos;
    /// <summary>
    /// Score multipliers chosen by star count in CalculateScores: 1 star uses easylevel, 2 normal,
    /// 3 difficult, and 4 or 5 solo or hardcore. Three stars on levels 4, 12 and 29 use soloLevel
    /// instead.
    /// </summary>
    private float easylevel = 0.8f;
    private float normalLevel = 1.0f;
    private float difficultLevel = 1.2f;
    private float soloLevel = 1.5f;
    private float hardcoreLevel = 2.0f;
    /// <summary>
    /// Counts frames the root spends at its hidden offset before ReAutoSelect is called. The
    /// counter is never reset.
    /// </summary>
    private MenuAdapter reAutoSelect;
    private int autoSelectFrameCount = 0;

	void Start()
    {
        // The position is captured before HideAllElements shifts the root. Update and the
        // show/hide logic compare against it.
        originalPos = transform.position;
        levelNumber = GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelNumber;
        UpdateAllText();
        // Scores are computed before the campaign counters below are advanced. CalculateScores
        // looks up the first-time bonus flag with the current nextLevel.
        CalculateScores();
        // The soldier list is read before CleanSoldiers runs. The bars and the resurrection code
        // work from this reference afterwards.
        soldierDatas = SoldierStorage.activeSoldiers;
        // These are the ranks recorded when the level began. Comparing them with the rank derived
        // from current XP decides which bars get a promotion effect.
        oldRanks = LevelStatics.GetSoldierRanksInLevelStart();
        SetAllBulletsToDisabled();
        UpdateBars();
        counterAudio.volume = GameSettings.audioEffectVolume;
        forwardButton = transform.FindChild("FG/ButtonForward");
        PlayerPurchasedStuff.clearSpendables();
        // The panel is hidden instantly here and revealed by ShowAfterStart 0.1 s later with an
        // animation.
        HideAllElements(false);
        StartCoroutine(ShowAfterStart());
        CleanSoldiers();
        // The full total is credited immediately. The counting that follows only animates the
        // display and does not add any more points.
        AddScoreToPlayer(missionTotalScore);
        PlayerInventory.ResetMissionItemsToDefault();
        ShopInventory.Restock();

        int stars;
        // Three stars on levels 4, 12 and 29 are displayed as 4, the solo badge, instead of three
        // bullets. Any other value is used as returned.
        if (LevelStatics.GetLevelStars() == 3)
        {
            if (levelNumber == 4 || levelNumber == 12 || levelNumber == 29)
            {
                stars = 4;
            }
            else
            {
                stars = LevelStatics.GetLevelStars();
            }
        }
        else
        {
            stars = LevelStatics.GetLevelStars();
        }
        // With 4 or 5 stars the three bullets are hidden and the matching badge starts in its off
        // state. UpdateBullets later turns on the badge's lit version.
        if (stars > 3)
        {
            bullet1.renderer.enabled = false;
            bullet2.renderer.enabled = false;
            bullet3.renderer.enabled = false;
            if (stars == 4)
            {
                soloBadgeOff.renderer.enabled = true;
            }
            else if (stars == 5)
            {
                hardcoreBadgeOff.renderer.enabled = true;
            }
        }

        if (LevelStatics.isMissionPlayedSuccessfully)
        {
            // The level index is zero-based here, while levelNumber is one-based.
            MenuProperties.SetLevelStars(levelNumber - 1, LevelStatics.GetLevelStars());
            // Progress only advances when the finished level is the furthest one reached.
            // Replaying an earlier level leaves nextLevel unchanged.
            if (MenuProperties.campaignProgress <= MenuProperties.nextLevel)
            {
                MenuProperties.nextLevel++;
                MenuProperties.campaignProgress++;
            }
            // This check runs whether or not the branch above advanced. Whenever progress lands on
            // a multiple of 8 it is bumped one further; for example 7 becomes 8 above and then 9
            // here.
            if (MenuProperties.campaignProgress % 8 == 0)
            {
                MenuProperties.nextLevel++;
                MenuProperties.campaignProgress++;
            }
            // Both counters are capped at 31.
            if (MenuProperties.nextLevel > 31)
            {
                MenuProperties.nextLevel = 31;
                MenuProperties.campaignProgress = 31;
            }

            MenuProperties.levelSuccessForRating++;
        }
        BuyNotificator.EndOfLevel();
        SaveSystem.Save();
        SaveSystem.SaveSoldiers();
    }

    void Update(){
		// After ShowAllElements, only the children are moved back, so the root still sits at
		// originalPos + hidePos while the debrief is visible. The code waits 20 frames in that
		// state, then calls ReAutoSelect once on the next frame; menuShown is cleared only if the
		// root returns to originalPos.
		if (!menuShown && transform.position == originalPos + hidePos && autoSelectFrameCount < 20) {
			autoSelectFrameCount++;
		}else if (!menuShown && transform.position == originalPos + hidePos) {
			menuShown = true;
			reAutoSelect = GetComponent<MenuAdapter>();
			reAutoSelect.ReAutoSelect();
		} else if (menuShown && transform.position == originalPos) {
			menuShown = false;
		}
	}

    void DoScoreUpdate()
    {
        // The && chain stops at the first updater that returns true, so only one line counts per
        // tick and the lines fill one after another in this order. The block runs only when all
        // four report that they are already at their final values.
        if (
            !UpdateMainMissionScoreText() &&
            !UpdateBonusMissionScoreText() &&
            !UpdateLevelSuccessScoreText() &&
            !UpdateCamoBonusScoreText()
            )
        {
            if (counterAudio.isPlaying)
            {
                counterAudio.Stop();
            }
            // Because this method keeps being invoked, this block runs again on every later tick.
            // DoPromotionEffects returns at once after its first pass because it clears its
            // dictionary.
            isCountAnimationDone = true;
            DoPromotionEffects();
        }
        // The total is recomputed every tick as the sum of the displayed partial values, so it
        // climbs along with whichever line is counting.
        UpdateMissionTotalScoreText();
    }

    IEnumerator ShowAfterStart()
    {
		// The short delay lets the instant hide done in Start take effect before the slide-in
		// tween starts from the hidden position.
		yield return new WaitForSeconds(0.1f);
        ShowAllElements(true);
        InvokeRepeating("DoScoreUpdate", scoreUpdateDelay, scoreUpdateDelay);
        if (LevelStatics.isMissionPlayedSuccessfully)
        {
            counterAudio.Play();
        }
        // The interval divides the reveal time by the star count. For example, 3 stars give a call
        // every 0.33 s starting at 0.1 s; with 0 stars no reveal runs.
        if (!isBulletShowStarted && LevelStatics.GetLevelStars() > 0)
        {
            InvokeRepeating("UpdateBullets", 0.1f, bulletsShowTimeFrame / (LevelStatics.GetLevelStars()));
            isBulletShowStarted = true;
        }
    }

    private void UpdateAllText()
    {
        if (LevelStatics.isMissionPlayedSuccessfully)
        {
            missionSuccessText.GetComponent<SpriteText>().Text = TextManager.GetText("MISSION_SUCCESS").ToUpper();
        }
        else
        {
            missionSuccessText.GetComponent<SpriteText>().Text = TextManager.GetText("MISSION_FAILED").ToUpper();
        }
        mainMissionText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_MAIN_MISSION").ToUpper();
        bonusMissionText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_BONUS_MISSION").ToUpper();
        // The Bluefade children of bonus and camo lines are made half transparent, while the
        // mission total's fade is made fully transparent.
        bonusMissionText.Find("Bluefade").renderer.material.color = new Vector4(1f, 1f, 1f, 0.5f);
        levelSuccessText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_LEVEL_SUCCESS").ToUpper();
        camoBonusText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_CAMO_BONUS").ToUpper();
        camoBonusText.Find("Bluefade").renderer.material.color = new Vector4(1f, 1f, 1f, 0.5f);
        missionTotalText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_MISSION_TOTAL").ToUpper();
        missionTotalText.Find("Bluefade").renderer.material.color = new Vector4(1f, 1f, 1f, 0f);
        // Levels without a collected quote show a placeholder text in grey, aligned to the
        // heading's x position.
        if (MurphyCombatQuotes.IsCollectedMurphyCombatQuote(levelNumber))
        {
            combatQuotesText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_COMBAT_QUOTE").ToUpper();
            combatActualQuote.GetComponent<SpriteText>().Text = MurphyCombatQuotes.GetLevelMurphyCombatQuoteText(levelNumber).ToUpper();
        }
        else
        {
            combatQuotesText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_COMBAT_QUOTE").ToUpper();
            combatActualQuote.GetComponent<SpriteText>().Text = TextManager.GetText("MURPHY_COMBAT_QUOTE_NOT_COLLECTED").ToUpper();
            combatActualQuote.GetComponent<SpriteText>().Color = new Color(0.65f, 0.65f, 0.65f, 1.0f);
            combatActualQuote.position = new Vector3(combatQuotesText.position.x, combatActualQuote.position.y, combatActualQuote.position.z);
        }

        // For the Chinese, Korean and Japanese language files, every child of each label is
        // shifted down by a fraction of that label's character size. This is done once here, since
        // Start calls this method only once.
        if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile ||
            LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseTraditionalFile ||
            LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.koreanFile ||
            LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.japaneseFile)
		{
			Vector3 tmp = Vector3.zero;
			for (int i = 0; i < mainMissionText.childCount; i++)
			{
				tmp = mainMissionText.GetChild(i).transform.localPosition;
				tmp.y = tmp.y - mainMissionText.GetComponent<SpriteText>().characterSize / 2.65f;
				mainMissionText.GetChild(i).transform.localPosition = tmp;
			}
			for (int i = 0; i < bonusMissionText.childCount; i++)
			{
				tmp = bonusMissionText.GetChild(i).transform.localPosition;
				tmp.y = tmp.y - bonusMissionText.GetComponent<SpriteText>().characterSize / 2.65f;
				bonusMissionText.GetChild(i).transform.localPosition = tmp;
			}
			for (int i = 0; i < levelSuccessText.childCount; i++)
			{
				tmp = levelSuccessText.GetChild(i).transform.localPosition;
				tmp.y = tmp.y - levelSuccessText.GetComponent<SpriteText>().characterSize / 2.65f;
				levelSuccessText.GetChild(i).transform.localPosition = tmp;
			}
			for (int i = 0; i < camoBonusText.childCount; i++)
			{
				tmp = camoBonusText.GetChild(i).transform.localPosition;
				tmp.y = tmp.y - camoBonusText.GetComponent<SpriteText>().characterSize / 2.65f;
				camoBonusText.GetChild(i).transform.localPosition = tmp;
			}
			
			for (int i = 0; i < missionTotalText.childCount; i++)
			{
				tmp = missionTotalText.GetChild(i).transform.localPosition;
				tmp.y = tmp.y - missionTotalText.GetComponent<SpriteText>().characterSize / 2.65f;
				missionTotalText.GetChild(i).transform.localPosition = tmp;
			}

			for (int i = 0; i < combatQuotesText.childCount; i++)
			{
				tmp = combatQuotesText.GetChild(i).transform.localPosition;
				tmp.y = tmp.y - combatQuotesText.GetComponent<SpriteText>().characterSize / 2.65f;
				combatQuotesText.GetChild(i).transform.localPosition = tmp;
			}
		}
    }

    void UpdateBars() {
        // The bars are filled from the soldier list when it exists. Unused bars are scaled to zero
        // and deactivated, so the Resurrect methods for them are not reachable.
        if (soldierDatas != null)
        {
            // oldRanks is indexed in step with soldierDatas, so it must have at least as many
            // entries. A count outside 1 to 3 leaves all bars unchanged.
            switch (soldierDatas.Length)
            {
                case 1:
                    UpdateSoldierBar(soldier1Bar, oldRanks[0], SoldierStorage.GetRank(soldierDatas[0].xp), soldierDatas[0].name, soldierDatas[0].isDead);
                    soldier2Bar.localScale = Vector3.zero;
                    soldier2Bar.gameObject.SetActive(false);
                    soldier3Bar.localScale = Vector3.zero;
                    soldier3Bar.gameObject.SetActive(false);
                    break;
                case 2:
                    UpdateSoldierBar(soldier1Bar, oldRanks[0], SoldierStorage.GetRank(soldierDatas[0].xp), soldierDatas[0].name, soldierDatas[0].isDead);
                    UpdateSoldierBar(soldier2Bar, oldRanks[1], SoldierStorage.GetRank(soldierDatas[1].xp), soldierDatas[1].name, soldierDatas[1].isDead);
                    soldier3Bar.localScale = Vector3.zero;
                    soldier3Bar.gameObject.SetActive(false);
                    break;
                case 3:
                    UpdateSoldierBar(soldier1Bar, oldRanks[0], SoldierStorage.GetRank(soldierDatas[0].xp), soldierDatas[0].name, soldierDatas[0].isDead);
                    UpdateSoldierBar(soldier2Bar, oldRanks[1], SoldierStorage.GetRank(soldierDatas[1].xp), soldierDatas[1].name, soldierDatas[1].isDead);
                    UpdateSoldierBar(soldier3Bar, oldRanks[2], SoldierStorage.GetRank(soldierDatas[2].xp), soldierDatas[2].name, soldierDatas[2].isDead);
                    break;
            }
        }
        else
        {
            // With no soldier list, the three bars get fixed names and ranks. The second bar
            // differs in old and new rank, so it also gets a promotion effect.
            UpdateSoldierBar(soldier1Bar, SoldierStorage.SoldierRanks.Rookie, SoldierStorage.SoldierRanks.Rookie, "TEST GUY", true);
            UpdateSoldierBar(soldier2Bar, SoldierStorage.SoldierRanks.Lieutenant, SoldierStorage.SoldierRanks.Captain, "America", false);
            UpdateSoldierBar(soldier3Bar, SoldierStorage.SoldierRanks.General, SoldierStorage.SoldierRanks.General, "Lee", false);
        }
    }

    void UpdateSoldierBar(Transform bar, SoldierStorage.SoldierRanks oldRank, SoldierStorage.SoldierRanks newRank, string name, bool isDead) {
        // The icon starts at the old rank; a promotion is shown later by swapping this texture in
        // DoPromotionEffects.
        bar.Find("Rank").renderer.material.SetTexture("_MainTex", RankTextureFetcher.GetTexture(oldRank, false));
        bar.Find("SoldierNameText").GetComponent<SpriteText>().Text = name;
        Transform namePart = bar.Find("SoldierNameText");

        // The same downward shift that UpdateAllText applies to its labels is applied here to the
        // name text in the same four languages.
        if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.koreanFile ||
            LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.japaneseFile ||
            LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile ||
            LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseTraditionalFile)
        {
            for (int i = 0; i < namePart.childCount; i++)
            {
                Vector3 tmp = namePart.GetChild(i).transform.localPosition;
                tmp.y = tmp.y - namePart.GetComponent<SpriteText>().characterSize / 2.65f;
                namePart.GetChild(i).transform.localPosition = tmp;
            }
        }

        // A living soldier has the KIA icon and resurrect button shrunk away. A dead one gets a
        // red glow parented under the resurrect button, which fades in and out continuously,
        // unaffected by time scale.
        if (!isDead)
        {
            bar.Find("KIAicon").localScale = Vector3.zero;
            bar.Find("ButtonResurrect").localScale = Vector3.zero;
            bar.Find("ButtonResurrect").gameObject.SetActive(false);
            if (bar.Find("redGlow") != null) Destroy(bar.Find("redGlow").gameObject);
        }
        else
        {
            // The glow is named redGlow so RemoveKiaAndResurrectionButtonWithAnimation can find it
            // under ButtonResurrect and destroy it.
            GameObject glow = Instantiate(Resources.Load("Menu/RedGlow", typeof(GameObject))) as GameObject;
            glow.name = "redGlow";
            glow.transform.parent = bar.Find("ButtonResurrect");
            glow.transform.localPosition = new Vector3(0, 0, 4.0f);
            iTween.FadeTo(glow, iTween.Hash("alpha", 0f, "time", 1f, "easetype", iTween.EaseType.easeInSine, "ignoretimescale", true, "looptype", iTween.LoopType.pingPong));
        }
        // Only a change of rank queues an effect. Each bar is queued at most once because
        // UpdateBars runs once, which keeps Dictionary.Add from throwing on a duplicate key.
        if (oldRank != newRank) {
            AddPromotionEffectToList(bar, newRank);
        }
    }

    void AddPromotionEffectToList(Transform bar, SoldierStorage.SoldierRanks newRank) {
        promoDict.Add(bar, newRank);
    }

    void DoPromotionEffects()
    {
        // On the first call after counting ends, the method spawns a particle slightly in front of
        // each queued rank icon and switches it to the new rank texture. It then clears the queue,
        // so later calls exit here.
        if (promoDict.Count < 1)
        {
            return;
        }
        Transform rankIcon;
        foreach (KeyValuePair<Transform, SoldierStorage.SoldierRanks> entry in promoDict)
        {
            rankIcon = entry.Key.Find("Rank");
            Instantiate(promoteRankParticle, (rankIcon.position + new Vector3(0, 0, -2.0f)), promoteRankParticle.rotation);
            rankIcon.renderer.material.SetTexture("_MainTex", RankTextureFetcher.GetTexture(entry.Value, false));
        }
        promoDict.Clear();
        StartCoroutine(WaitToPlayPromotionEffectAudio());
    }

    /// <summary>
    /// This runs repeatedly with no stop, and does work only after a successful mission and while
    /// the counter differs from the star count. Each working call plays the bullet sound.
    /// </summary>
    void UpdateBullets()
    {
        if (LevelStatics.isMissionPlayedSuccessfully == true)
        {
            int stars = LevelStatics.GetLevelStars();
            if (bulletCounter != stars)
            {
                StartCoroutine("PlayBulletSound");
                if (stars <= 3)
                {
                    // On ordinary levels each call lights the bullet at the current counter, so 2
                    // stars light bullet1 and then bullet2.
                    if (levelNumber != 4 && levelNumber != 12 && levelNumber != 29)
                    {
                        BulletCounterCheck();
                    }
                    else
                    {
                        // On levels 4, 12 and 29 with three stars, each of the three calls enables
                        // the solo badge and replays its particle before the counter reaches 3.
                        if (stars == 3)
                        {
                            soloBadgeOn.renderer.enabled = true;
                            soloBadgeOn.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
                        }
                        else
                        {
                            BulletCounterCheck();
                        }
                    }
                    bulletCounter++;
                }
                else
                {
                    // For 4 or 5 stars a single call lights the solo or hardcore badge. The
                    // counter then jumps straight to the star count so later calls do nothing.
                    if (bulletCounter == 0)
                    {
                        if (stars == 4)
                        {
                            soloBadgeOn.renderer.enabled = true;
                            soloBadgeOn.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
                        }
                        else if (stars == 5)
                        {
                            hardcoreBadgeOn.renderer.enabled = true;
                            hardcoreBadgeOn.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
                        }
                    }
                    bulletCounter = stars;
                }
            }
        }
    }

    /// <summary>
    /// Maps the counter value 0, 1 or 2 to bullet1, bullet2 or bullet3; any other value lights
    /// nothing.
    /// </summary>
    void BulletCounterCheck()
    {
        if (bulletCounter == 0)
        {
            bullet1.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            bullet1.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
        }
        else if (bulletCounter == 1)
        {
            bullet2.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            bullet2.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
        }
        else if (bulletCounter == 2)
        {
            bullet3.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            bullet3.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
        }
    }

    void SetAllBulletsToDisabled()
    {
        bullet1.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        bullet2.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        bullet3.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
    }

    IEnumerator PlayBulletSound()
    {
        // Waiting zero seconds still defers the sound by one frame.
        yield return new WaitForSeconds(0);
        if (bulletSound != null) AudioSource.PlayClipAtPoint(bulletSound, Vector3.zero, GameSettings.audioEffectVolume);
    }

    IEnumerator WaitToPlayPromotionEffectAudio()
    {
        // The short delay plays the promotion sound just after the particles are spawned.
        yield return new WaitForSeconds(0.05f);
        if (promotionEffectAudio != null) AudioSource.PlayClipAtPoint(promotionEffectAudio, Vector3.zero, GameSettings.audioEffectVolume);
    }

    IEnumerator PlayResurrectSound()
    {
        // The 0.3 s wait matches the delay of the KIA fade-out tweens.
        yield return new WaitForSeconds(0.3f);
        if (resurrectSound != null) AudioSource.PlayClipAtPoint(resurrectSound, Vector3.zero, GameSettings.audioEffectVolume);
    }

    IEnumerator PlaySocialSound()
    {
        yield return new WaitForSeconds(0.1f);
        if (socialSound != null) AudioSource.PlayClipAtPoint(socialSound, Vector3.zero, GameSettings.audioEffectVolume);
    }

    private void CalculateScores()
    {
        // Each mission score is the command-point value for its type times the number of
        // successful objectives of that type.
        mainMissionScore = GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.PrimaryMission) * LevelStatics.GetSuccessfulPrimaryMissionCount();
        bonusMissionScore = GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SecondaryMission) * LevelStatics.GetSuccessfulSecondaryMissionCount();
		// The first-time bonus is paid only once per level index, nextLevel - 1, and only on
		// success. Setting the flag here keeps replays from paying it again; with nextLevel at 0
		// no bonus is given.
		if (MenuProperties.nextLevel > 0 && !MenuProperties.isFirstTimeBonusCollected[MenuProperties.nextLevel - 1] && LevelStatics.isMissionPlayedSuccessfully)
		{
			MenuProperties.isFirstTimeBonusCollected[MenuProperties.nextLevel - 1] = true;
			levelSuccessScore = GameSettings.firstTimeBonus;
            // Owning CPx2 doubles this bonus and the camo bonus below, before the star multiplier
            // is applied.
            if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2))
            {
                levelSuccessScore *= 2;
            }
		}
        if (LevelStatics.isMissionPlayedSuccessfully)
        {
            camoBonusScore = GameSettings.camoCommandPointsBonusValue;
            if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2))
            {
                camoBonusScore *= 2;
            }
        }

        // Each line is scaled by the multiplier for the star count and truncated to an int. For
        // example, a 125-point line at 1 star gives 125 × 0.8 = 100, while 7 gives 5.6, which
        // becomes 5. A count outside 1 to 5 leaves the scores unscaled.
        int stars = LevelStatics.GetLevelStars();
        switch (stars)
        {
            case 1:
                mainMissionScore = (int)(mainMissionScore * easylevel);
                bonusMissionScore = (int)(bonusMissionScore * easylevel);
                levelSuccessScore = (int)(levelSuccessScore * easylevel);
                camoBonusScore = (int)(camoBonusScore * easylevel);
                //(Easy) 
                break;
            case 2:
                mainMissionScore = (int)(mainMissionScore * normalLevel);
                bonusMissionScore = (int)(bonusMissionScore * normalLevel);
                levelSuccessScore = (int)(levelSuccessScore * normalLevel);
                camoBonusScore = (int)(camoBonusScore * normalLevel);
                //(normal) 
                break;
            case 3:
                if (levelNumber != 4 && levelNumber != 12 && levelNumber != 29)
                {
                    mainMissionScore = (int)(mainMissionScore * difficultLevel);
                    bonusMissionScore = (int)(bonusMissionScore * difficultLevel);
                    levelSuccessScore = (int)(levelSuccessScore * difficultLevel);
                    camoBonusScore = (int)(camoBonusScore * difficultLevel);
                    //(Tough) 
                }
                else
                {
                    mainMissionScore = (int)(mainMissionScore * soloLevel);
                    bonusMissionScore = (int)(bonusMissionScore * soloLevel);
                    levelSuccessScore = (int)(levelSuccessScore * soloLevel);
                    camoBonusScore = (int)(camoBonusScore * soloLevel);
                    //(Solo) 
                }
                break;
            case 4:
                mainMissionScore = (int)(mainMissionScore * soloLevel);
                bonusMissionScore = (int)(bonusMissionScore * soloLevel);
                levelSuccessScore = (int)(levelSuccessScore * soloLevel);
                camoBonusScore = (int)(camoBonusScore * soloLevel);
                //(Solo) 
                break;
            case 5:
                mainMissionScore = (int)(mainMissionScore * hardcoreLevel);
                bonusMissionScore = (int)(bonusMissionScore * hardcoreLevel);
                levelSuccessScore = (int)(levelSuccessScore * hardcoreLevel);
                camoBonusScore = (int)(camoBonusScore * hardcoreLevel);
                //(Hardcore) 
                break;
        }

        // The total sums the already scaled and truncated lines, so it matches the sum that
        // UpdateMissionTotalScoreText reaches.
        missionTotalScore = mainMissionScore + bonusMissionScore + levelSuccessScore + camoBonusScore;
    }

    void AddScoreToPlayer(int amount)
    {
        CommandPoints.AddCommandPoints(amount);
    }

    /// <summary>
    /// Jumps every displayed line to its final value. The next DoScoreUpdate tick then finds
    /// nothing left to count, updates the total and runs the promotion effects.
    /// </summary>
    void ForceTempScoreUpdate()
    {
        tempMainMissionScore = mainMissionScore;
        mainMissionScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempMainMissionScore.ToString());
        tempBonusMissionScore = bonusMissionScore;
        bonusMissionScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempBonusMissionScore.ToString());
        tempLevelSuccessScore = levelSuccessScore;
        levelSuccessScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempLevelSuccessScore.ToString());
        tempCamoBonusScore = camoBonusScore;
        camoBonusScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempCamoBonusScore.ToString());
        // Three calls are enough to finish any reveal of up to three bullets. For 4 or 5 stars the
        // first call finishes it and the rest do nothing.
        UpdateBullets();
        UpdateBullets();
        UpdateBullets();
    }

    private int CalculateNextTempValue(int startValue, int minRandomAdd, int maxRandomAdd, int maxValue)
    {
        // Random.Range with int arguments excludes its upper bound, so the step ranges from
        // minRandomAdd to maxRandomAdd - 1. The result is clamped so it never passes maxValue.
        int tempVal = startValue + UnityEngine.Random.Range(minRandomAdd, maxRandomAdd);
        if (tempVal > maxValue)
        {
            tempVal = maxValue;
        }
        return tempVal;
    }

    /// <summary>
    /// Returns false once the displayed value equals the final score. Otherwise it advances the
    /// display one step and returns true, which stops DoScoreUpdate's chain for this tick.
    /// </summary>
    private bool UpdateMainMissionScoreText()
    {
        if (mainMissionScore == tempMainMissionScore)
        {
            return false;
        }
        tempMainMissionScore = CalculateNextTempValue(tempMainMissionScore, (int)(lowIntFactor * mainMissionScore), (int)(highIntFactor * mainMissionScore), mainMissionScore);
        mainMissionScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempMainMissionScore.ToString());
        return true;
    }

    private bool UpdateBonusMissionScoreText()
    {
        if (bonusMissionScore == tempBonusMissionScore)
        {
            return false;
        }
        tempBonusMissionScore = CalculateNextTempValue(tempBonusMissionScore, (int)(lowIntFactor * bonusMissionScore), (int)(highIntFactor * bonusMissionScore), bonusMissionScore);
        bonusMissionScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempBonusMissionScore.ToString());
        return true;
    }

    private bool UpdateLevelSuccessScoreText()
    {
        if (levelSuccessScore == tempLevelSuccessScore)
        {
            return false;
        }
        tempLevelSuccessScore = CalculateNextTempValue(tempLevelSuccessScore, (int)(lowIntFactor * levelSuccessScore), (int)(highIntFactor * levelSuccessScore), levelSuccessScore);
        levelSuccessScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempLevelSuccessScore.ToString());
        return true;
    }

    private bool UpdateCamoBonusScoreText()
    {
        if (camoBonusScore == tempCamoBonusScore)
        {
            return false;
        }
        tempCamoBonusScore = CalculateNextTempValue(tempCamoBonusScore, (int)(lowIntFactor * camoBonusScore), (int)(highIntFactor * camoBonusScore), camoBonusScore);
        camoBonusScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempCamoBonusScore.ToString());
        return true;
    }

    private bool UpdateMissionTotalScoreText()
    {
        if (missionTotalScore == tempMissionTotalScore)
        {
            return false;
        }
        // The displayed total is the sum of the displayed lines, not a separate counter. It stops
        // updating once it equals missionTotalScore.
        tempMissionTotalScore = tempMainMissionScore + tempBonusMissionScore + tempLevelSuccessScore + tempCamoBonusScore;
        missionTotalScoreText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(tempMissionTotalScore.ToString());
        return true;
    }

    private void CleanSoldiers()
    {
        // This runs in Start after soldierDatas has been read, so the bars and resurrection keep
        // working from that earlier reference.
        SoldierStorage.MoveActiveSoldiersToLiving();
    }
    
    private void HideAllElements(bool useAnimation)
    {
        if (useAnimation)
        {
            // The animated path tweens the root by hidePos over elementHideTime, regardless of
            // time scale; the non-animated path moves it instantly.
            iTween.MoveTo(gameObject, iTween.Hash("position", (transform.position + hidePos), "time", elementHideTime, "ignoretimescale", true));
        }
        else
        {
            transform.position += hidePos;
        }
    }

    private void ShowAllElements(bool useAnimation)
    {
        if (useAnimation)
        {
            // Only the FG child is tweened back to the unshifted position, so the root keeps its
            // hidden offset, which Update relies on.
            iTween.MoveTo(transform.FindChild("FG").gameObject, iTween.Hash("position", (transform.position - hidePos), "time", elementHideTime, "ignoretimescale", true));
        }
        else
        {
            transform.position -= hidePos;
        }
        Transform bgBlack = transform.FindChild("BG/BlackPlane");
        Transform bg = transform.FindChild("BG/BG");
        // Setting BG's local position to -hidePos cancels the root's offset, so the background
        // appears in place right away.
        transform.FindChild("BG").localPosition = -hidePos;

        Color newColBG = new Vector4(1.0f, 1.0f, 1.0f, 0.5f);
        // The background's colour is read before it is made transparent, so it can be faded back
        // to it. bgBlack fades from clear to a half-transparent white.
        Color oldBGColBG = bg.renderer.material.color;
        bgBlack.renderer.material.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
        bg.renderer.material.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
        iTween.ColorTo(bgBlack.gameObject, iTween.Hash("Color", newColBG, "time", elementHideTime, "easeType", "linear", "ignoretimescale", true));
        iTween.ColorTo(bg.gameObject, iTween.Hash("Color", oldBGColBG, "time", elementHideTime, "easeType", "linear", "ignoretimescale", true));
    }

    private void LoadBriefing()
    {
        // Sets the main menu scene as the target and opens the loading scene, which loads whatever
        // nextLevelStr names.
        MenuProperties.nextLevelStr = GameSettings.mainMenuSceneName;
        Application.LoadLevel("LevelLoadingScene");
    }

    private void LoadChapterIntro(int number)
    {
        // The scene name is built from the number, so 2 gives "chapter2_intro". Number 5 is used
        // after the final level.
        string target = "chapter" + number + "_intro";
        MenuProperties.nextLevelStr = target;
        Application.LoadLevel("LevelLoadingScene");
    }

    IEnumerator StartLevelLoad()
    {
        // Waits 0.2 s of real time, counted frame by frame, so the pause also passes when
        // Time.timeScale is zero.
        float endTime = Time.realtimeSinceStartup + 0.2f;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return 0;
        }

        string currentLevelName = Application.loadedLevelName;

        // chapter events

        if (LevelStatics.isMissionPlayedSuccessfully
            && !MenuProperties.isChapterIntroShown[1]
            && currentLevelName == "Level7")
        {
            MenuProperties.chapterChange = 2;
            MenuProperties.isChapterIntroShown[1] = true;
            LoadChapterIntro(2);
        }
        else if (LevelStatics.isMissionPlayedSuccessfully
            && !MenuProperties.isChapterIntroShown[2]
            && currentLevelName == "Level15")
        {
            MenuProperties.chapterChange = 3;
            MenuProperties.isChapterIntroShown[2] = true;
            LoadChapterIntro(3);
        }
        else if (LevelStatics.isMissionPlayedSuccessfully
            && !MenuProperties.isChapterIntroShown[3]
            && currentLevelName == "Level23")
        {
            MenuProperties.chapterChange = 4;
            MenuProperties.isChapterIntroShown[3] = true;
            LoadChapterIntro(4);
        }
        else if (LevelStatics.isMissionPlayedSuccessfully
            && !MenuProperties.isOutroShown
            && currentLevelName == "Level31")
        {
            MenuProperties.isOutroShown = true;
            LoadChapterIntro(5);
        }
        else
        {
            LoadBriefing();
        }
    }

    public void ForwardButtonClicked()
    {
        // The flag blocks repeated clicks from starting more than one scene load.
        if (isForwardButtonClicked)
        {
            return;
        }
        isForwardButtonClicked = true;
        if (forwardButton != null && forwardButton.GetComponent<ButtonAnimations>() != null)
        {
            forwardButton.GetComponent<ButtonAnimations>().DoNotDestroyBlueGlow();
        }

        // If counting is still running, the final numbers and bullets are shown at once. The
        // promotion effects follow on the next DoScoreUpdate tick, within the 0.2 s before the
        // scene loads.
        if (!isCountAnimationDone)
        {
            ForceTempScoreUpdate();
        }

        StartCoroutine(StartLevelLoad());
    }

    public void Resurrect1()
    {
        Resurrect(1);
    }

    public void Resurrect2()
    {
        Resurrect(2);
    }

    public void Resurrect3()
    {
        Resurrect(3);
    }

    /// <summary>
    /// Records which soldier was chosen, then opens a yes/no popup showing the soldier's name and
    /// the player's current command points. Its yes action is typed ResurrectSoldier.
    /// </summary>
    private void Resurrect(int soldierNumber)
    {
        resurrectSoldierNumber = soldierNumber;

        string tekst = string.Format(TextManager.GetText("INGAME_DEBRIEF_RESURRECT_QUESTION"), soldierDatas[soldierNumber - 1].name, Functions.GetSpaceToCPAmount(CommandPoints.GetCommandPoints().ToString()));
        
        PopupFactory.CreateTwoButton(PopupController.PopupImage.Revive, TextManager.GetText("INGAME_DEBRIEF_RESURRECT_TOPIC"),
                                      string.Format(TextManager.GetText("INGAME_DEBRIEF_RESURRECT_QUESTION"), soldierDatas[soldierNumber - 1].name,
                                      Functions.GetSpaceToCPAmount(CommandPoints.GetCommandPoints().ToString())), 
                                      TextManager.GetText("NO"), TextManager.GetText("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.ResurrectSoldier);
    }

    /// <summary>
    /// When the player lacks the resurrection price, only a notice is shown and nothing changes.
    /// Otherwise the price is deducted and the soldier picked by Resurrect is revived.
    /// </summary>
    public void ResurrectSelectedSoldier()
    {
        if (CommandPoints.GetCommandPoints() < GameSettings.resurrectionPriceInCP)
        {
            PopupFactory.CreateSingleButton(PopupController.PopupImage.Medal, TextManager.GetText("NOT_ENOUGH_CP_TOPIC"),
                          TextManager.GetText("INGAME_DEBRIEF_RESURRECT_NOT_ENOUGH"),
                          TextManager.GetText("OK"));
        }
        else
        {
            CommandPoints.ReduceCommandPoints(GameSettings.resurrectionPriceInCP);

            // The soldier is marked alive in the shown array, revived in storage by id, and its
            // bar is animated. The game and soldiers are saved right after.
            if (resurrectSoldierNumber == 1)
            {
                soldierDatas[0].isDead = false;
                SoldierStorage.ResurrectEvacuatedSoldier(soldierDatas[0].id);
                RemoveKiaAndResurrectionButtonWithAnimation(soldier1Bar);
            }
            else if (resurrectSoldierNumber == 2)
            {
                soldierDatas[1].isDead = false;
                SoldierStorage.ResurrectEvacuatedSoldier(soldierDatas[1].id);
                RemoveKiaAndResurrectionButtonWithAnimation(soldier2Bar);
            }
            else if (resurrectSoldierNumber == 3)
            {
                soldierDatas[2].isDead = false;
                SoldierStorage.ResurrectEvacuatedSoldier(soldierDatas[2].id);
                RemoveKiaAndResurrectionButtonWithAnimation(soldier3Bar);
            }
            SaveSystem.Save();
            SaveSystem.SaveSoldiers();
        }
    }

    private void RemoveKiaAndResurrectionButtonWithAnimation(Transform soldierBar)
    {
        // The glow is a child of ButtonResurrect, which matches where UpdateSoldierBar parents it.
        Transform glow = soldierBar.Find("ButtonResurrect/redGlow");
        if (glow != null)
        {
            Destroy(glow.gameObject);
        }
        Transform kia = soldierBar.Find("KIAicon");
        Transform button = soldierBar.Find("ButtonResurrect");
        if (kia != null)
        {
            // After a 0.3 s delay, the KIA icon grows to three times its size while fading out
            // over 0.7 s.
            iTween.ScaleTo(kia.gameObject, iTween.Hash("scale", (3.0f * kia.localScale), "time", 0.7f, "delay", 0.3f));
            iTween.FadeTo(kia.gameObject, iTween.Hash("alpha", 0f, "time", 0.7f, "delay", 0.3f));
        }
        if (button != null)
        {
            // The button is disabled first so it cannot be pressed again while it fades to clear
            // over the same 0.7 s after the same delay.
            button.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            FadeSprite.Do(button.GetComponent<UIActionBtn>(), EZAnimation.ANIM_MODE.FromTo, Color.white, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.LinearEaseNone), 0.7f, 0.3f, null, null);
        }
        StartCoroutine("PlayResurrectSound");
    }
}
