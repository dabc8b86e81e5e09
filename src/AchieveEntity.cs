/*
 * Fills one achievement row from an AchievementData record and lets the player claim its reward.
 * InitEntity hides the row for null data. Otherwise it sets the icon, texts, progress gauge, prize
 * display and a three-state button tab. ButtonActGetItem then uses the stored record's eventSetID
 * to request the reward, and on the reply updates the tab and the record's prizeAccepted flag.
 */
using UnityEngine;


public class AchieveEntity : MonoBehaviour 
{
    public UISprite achieveIcon;
    public UISprite prizeIcon;
    public UILabel achieveNameLabel;
    public UILabel achieveDescLabel;
    public UILabel prizeNumLabel;
	public UILabel currentStepLabel;
	public UILabel goalStepLabel;
	
	public GameObject prizeAnchor;
	public GameObject gaugeObj;
	
	public DCTabSelect buttonTab;

    /// <summary>
    /// Kept from InitEntity so the claim button can reach the event id and mark the record as
    /// claimed.
    /// </summary>
    AchievementData achieveData;

    public void InitEntity(AchievementData data)
    {
        achieveData = data;

        if(data == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        achieveIcon.spriteName = achieveData.achievementIcon;
        achieveNameLabel.text = achieveData.achievementName;
        achieveDescLabel.text = achieveData.achievementDescIndex;
        // The labels are set before the clamp below, so they show the raw currentStep even when it
        // exceeds goalStep.
        currentStepLabel.text = DCUtility.IntToSimple(achieveData.currentStep,false);
        goalStepLabel.text = DCUtility.IntToSimple(achieveData.goalStep,false);

        if(achieveData.currentStep > achieveData.goalStep)
            achieveData.currentStep = achieveData.goalStep;   

        // X scale is the completed fraction, so 3 of 4 steps gives 0.75. A goal of 0 shows a full
        // bar instead of dividing by zero.
        gaugeObj.transform.localScale = new Vector3(achieveData.goalStep == 0 ? 1f : (float)achieveData.currentStep / (float)achieveData.goalStep, 1,1);

        // prizeType -1 means no prize and hides the prize anchor. Types outside 1 to 5 keep
        // whatever sprite the icon already had.
        prizeAnchor.SetActive(!(achieveData.prizeType == -1));
        if(achieveData.prizeType != -1)
        {
            prizeNumLabel.text = string.Format("x{0}",achieveData.prizeCost.ToString());

            switch(achieveData.prizeType)
            {
                case 1: //chips
                    prizeIcon.spriteName = "img-chips-03";
                    break;
                case 2: //gold
                    prizeIcon.spriteName = "img-gold-01";
                    break;
                case 3: //item
                    prizeIcon.spriteName = "icon-items";
                    break;
                case 4: //exp
                    prizeIcon.spriteName = "icon-expPoint";
                    break;
                case 5: //vip
                    prizeIcon.spriteName = "icon-vipPoint";
                    break;
            }

            // The aspect ratio is taken from the widget's minimum size after the sprite has been
            // switched.
            prizeIcon.aspectRatio = (float)prizeIcon.minWidth / (float)prizeIcon.minHeight;
        }

        // Tab 2 is claimed, 1 is completed but unclaimed, and 0 is still in progress. Claimed
        // takes priority over success.
        if(achieveData.prizeAccepted)
        {
            buttonTab.tabSelect(2);
        }
        else
        {
            if(achieveData.isSuccess)
                buttonTab.tabSelect(1);
            else
                buttonTab.tabSelect(0);
        }
    }
	
	public void ButtonActGetItem()
	{
        GameObjectProvider.Instance.StartupObject("waitMessage",null);

        ServerControl.Instance.GetAchieveReward(achieveData.eventSetID, delegate(bool success){

            GameObjectProvider.Instance.QuitObject("waitMessage");

            DCUtility.SoundPop("GetItem");
			
			// The sound plays whether or not the claim worked. A failed claim returns to the
			// claimable tab 1.
			buttonTab.tabSelect(success ? 2:1);
			
			if(success)
			{
				GetParticle iGetP = GameObjectProvider.Instance.InstancePrefabNGUI("getParticle", prizeIcon.transform.position, Quaternion.identity).GetComponent<GetParticle>();
				achieveData.prizeAccepted = true;
				iGetP.InitEntity("ptc-twinkle", prizeIcon.transform, GameObjectProvider.Instance.GetObject("topMain").transform, 10);
			}
			
        });
	}
}
