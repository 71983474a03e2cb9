using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 한판에서 강을 건넌이후 나타나는 승리팝업
/// </summary>
public class CurrentRoundVictoryPopup : PopupBase
{
	/// <summary>
	/// 승리에 대한 코인수
	/// </summary>
	[HideInInspector]
	private int coinCount;

	/// <summary>
	/// 얻어낸 코인수
	/// </summary>
	public Text coinText;

	/// <summary>
	/// 포기하기 단추
	/// </summary>
	public Button quitButton;

	/// <summary>
	/// 계속하기 단추
	/// </summary>
	public Button nextButton;

	/// <summary>
	/// 계속하기-대리
	/// </summary>
	[HideInInspector]
	public Action nextDelegate;

	/// <summary>
	/// 포기하기-대리
	/// </summary>
	[HideInInspector]
	public Action quitDelegate;

	/// <summary>
	/// 승리에 대한 코인수
	/// </summary>
	public int CoinCount
	{
		// Read only the stored value; the text is not parsed back.
		get {return coinCount;}
		// Setting before Start is fine, but coinText must already be linked. Example: 25 shows
		// "25".
		set {
			//대입
			coinCount = value;
			//코인수 표시
			coinText.text = coinCount + string.Empty;
		}
	}

	/// <summary>
	/// nextDelegate and quitDelegate must be set before a click. Disabling the pressed button
	/// blocks a second call in the frame before Destroy takes effect.
	/// </summary>
	protected override void Start ()
	{
		// Base setup runs first.
		base.Start ();

		// 포기하기 단추
		quitButton.onClick.AddListener(delegate() 
		{
			//음향효과 : 클릭
			AudioManager.Instance.PlayTone(ToneId.ClickButton);

			//단추조작비가동
			quitButton.enabled = false;

			//포기-대리
			quitDelegate();

			//직무완료
			Destroy(gameObject);
		});

		// 계속하기 단추
		nextButton.onClick.AddListener(delegate() 
		{
			//음향효과 : 클릭
			AudioManager.Instance.PlayTone(ToneId.ClickButton);

			//단추조작비가동
			nextButton.enabled = false;

			//계속-대리
			nextDelegate();

			//직무완료
			Destroy(gameObject);
		});
	}
}
