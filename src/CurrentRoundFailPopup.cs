using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 첫시작 에서 코인부족으로 인한 실패팝업
/// 게속하기 또는 포기 중 선택한다
/// </summary>
public class CurrentRoundFailPopup : PopupBase
{
	/// <summary>
	/// 포기하기 단추
	/// </summary>
	public Button quitButton;

	/// <summary>
	/// 코인지불 단추
	/// </summary>
	public ButtonCoin payCoinButton;

	/// <summary>
	/// 동영상보기 단추
	/// </summary>
	public ButtonWatchAds adsButton;

	/// <summary>
	/// 사용가능-동영상보기
	/// </summary>
	[HideInInspector]
	public Action successDelegate;

	/// <summary>
	/// 비사용- 포기
	/// </summary>
	[HideInInspector]
	public Action failDelegate;

	/// <summary>
	/// Listeners are attached here, so successDelegate and failDelegate must be assigned before the
	/// first frame; a null delegate throws when its button is clicked. Every choice destroys the
	/// popup after calling its delegate.
	/// </summary>
	protected override void Start ()
	{
		// PopupBase setup runs before the buttons are wired.
		base.Start ();

		// 포기하기 단추
		quitButton.onClick.AddListener(delegate()
		{
			//음효과:클릭
			AudioManager.Instance.PlayTone(ToneId.ClickButton);

			//단추조작비가동
			quitButton.enabled = false;

			//비사용-포기
			failDelegate();

			//직무완료
			Destroy(gameObject);
		});

		// 동영상보기 단추초기화
		adsButton.Init(Localization.GetText("82"), delegate {
			//사용가능-동영상보기
			successDelegate();

			//직무완료
			Destroy(gameObject);
		});

		// 코인지불단추초기화 - 설정
		payCoinButton.successDelegate = delegate {
			//사용가능-동영상보기
			successDelegate();
			//직무완료
			Destroy(gameObject);
		};
	}
}
