/*
 * Lays out a reward pack offer and runs its countdown. When PluginManager.Instance.showIAP is
 * true, Start stops after the base setup. Otherwise it places the coin, plus, remove-ads and
 * double-coin parts at fixed local positions, and labels the coin part with the first pack's
 * coinCost. It also passes that pack to the purchase button. The countdown comes from the
 * SpecialReward1 claim timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardPackPanel : BasicPanelAnimationManager {

	public Transform coinTransform;
	public Transform removeAdsTransform;
	public Transform doubleCoinTransform;
	public Transform unlockPlayerTransform;
	public Transform unlockGunTransform;
	public Transform plus1Transform;
	public Transform plus2Transform;
	public Text timeLimitText;
	public ButtonIab iabButton;

	private float posY = 446f;
	private float pos0 = 1600f;
	private float pos1 = 0;
	private float pos_plus0 = 511f;
	private float pos2 = -1600f;
	private float pos3 = 515f;
	private float pos_plus1 = 1031f;
	private float pos4 = -479f;
	private float pos_plus2 = -479f;
	private float pos5 = 1003f;
	private int timeLeft;


	protected override void Start()
    {
        base.Start();      
        
		if(PluginManager.Instance.showIAP){
			return;
		}
		SpecialRewardPack[] srps = DataCenter.Instance.CurrentGameData.specialRewardPackArray;
				
		coinTransform.gameObject.SetActive(true);
		coinTransform.Find("name/Text").GetComponent<Text>().text = srps[0].coinCost.ToString();
		coinTransform.localPosition = new Vector3(pos3,posY,-634);
		plus1Transform.gameObject.SetActive(true);
		plus1Transform.localPosition = new Vector3(pos_plus1,posY,153);
		removeAdsTransform.gameObject.SetActive(true);
		removeAdsTransform.localPosition = new Vector3(pos4 ,posY,1370);
		plus2Transform.gameObject.SetActive(true);
		plus2Transform.localPosition = new Vector3(pos_plus2 ,posY,-922);
		doubleCoinTransform.gameObject.SetActive(true);
		doubleCoinTransform.localPosition = new Vector3(pos5,posY,-953);
		

		iabButton.Init(srps[0]);

		ClaimTimer ct= ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.SpecialReward1);
		timeLeft = ct.GetTimeToClaim();
		// A timer at zero or below is claimed to begin a new period, and the remaining time is
		// read again.
		if(timeLeft <= 0){
			ct.Claim();
			timeLeft = ct.GetTimeToClaim();
		}
		// TimerTick runs at once, then once a second, as the corner's chest countdown does.
		Invoke("TimerTick",0f);
    }
    void TimerTick(){
		// The decrement happens before display, so a timeLeft of 10 first shows 9; on reaching
		// zero the text shows 0 and no further tick is scheduled.
		if(--timeLeft <= 0){
			timeLimitText.text = Utility.GetFormatTime(0);
		}
		else{
			timeLimitText.text = Utility.GetFormatTime(timeLeft);
			Invoke("TimerTick",1f);
		}
	}

}
