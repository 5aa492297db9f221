/*
 * A side-menu icon that can be locked behind an in-app purchase or a rewarded ad. If UnlockManager
 * reports it still locked at Start, it lays a lock image over the icon and disables any Toggle. A
 * click on a locked icon opens the matching ad or purchase flow; a successful unlock saves the
 * state, removes the overlay and plays feedback. Once unlocked, the click event fires from
 * OnPointerClick when there is no Toggle, or from the Toggle turning on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using WFrame.PlugIn;
using WFrame;
using DG.Tweening;
using UnityEngine.Events;

public class ToolIconButton : MonoBehaviour,IPointerClickHandler
{
	public enum LockType
	{
		None,
		Iap,
		Video
	}
	[Header("Unlock Setting")]
	public string id;
	public LockType lockType = LockType.None;
	public IapPopUp.IapShopType iapShopType = IapPopUp.IapShopType.Full_Decora;
	/// <summary>
	/// Also checked against the lock image in OnPointerClick to decide which unlock flow a click
	/// opens.
	/// </summary>
	public Sprite iapUnlockSprite;//iap解锁
	public Sprite adUnlockSprite;//video解锁
	public Material unlockMat;
	public float lockImgScale = 1;
	public Vector2 lockImgPos=new Vector2(0,0);

	[Header("Call Funtions")]
	[SerializeField]private UnityEvent m_onClick = new UnityEvent();

	private Toggle m_tg;
	/// <summary>
	/// Last Toggle value seen, so OnToggleChange can detect a real change.
	/// </summary>
	private bool m_tg_default;
	/// <summary>
	/// Non-null while the icon is locked; Unlock destroys the overlay and clears this field.
	/// </summary>
	private Image m_lockImg;

	public UnityEvent onClickEvent{
		get{
			return m_onClick;
		}
	}

	void Start(){
			m_tg = GetComponent<Toggle>();
			if(m_tg){
				m_tg.onValueChanged.AddListener(OnToggleChange);
				m_tg_default = m_tg.isOn;
			}
			if(lockType!=LockType.None){
				var unlockSprite = lockType==LockType.Iap?iapUnlockSprite:adUnlockSprite;
				UnityEngine.Profiling.Profiler.BeginSample("UnlockManager.instance");
				if(!UnlockManager.instance.GetSideIconUnlockStatus(this)){
					GameObject go = new GameObject("lockImg");
					m_lockImg = go.AddComponent<Image>();
					m_lockImg.raycastTarget = false;
					m_lockImg.sprite = unlockSprite;
					m_lockImg.material = unlockMat;
					m_lockImg.rectTransform.SetParent(transform);
					m_lockImg.transform.localPosition=new Vector3(lockImgPos.x,lockImgPos.y,-0.01f);
					m_lockImg.transform.localScale=Vector3.one*lockImgScale;
					m_lockImg.SetNativeSize();

					if(m_tg){
						m_tg.interactable=false;
					}
				}
				UnityEngine.Profiling.Profiler.EndSample();
			}
	}

	public void OnPointerClick(PointerEventData eventData){
		// A locked icon plays the button sound on any click. The ad or purchase flow opens only
		// for a click that is not part of a drag.
		if(m_lockImg!=null && lockType!=LockType.None){
			WFrame.AudioManager.Instance.PlaySoundEffect("UI/button_common");
			if(lockType==LockType.Video && m_lockImg.sprite == adUnlockSprite){
				if(!eventData.dragging){
					ShowFullAdAlert();
				}
			}else if(lockType==LockType.Iap && m_lockImg.sprite == iapUnlockSprite){
				if(!eventData.dragging){
					ShowIapPopUp();
				}
			}
		}else if (m_tg==null){
			onClickEvent.Invoke();
		}
	}

	void ShowVideoAlert(){
		IapPopUp iap = IapPopUp.Show<IapPopUp>("MiniIapPopup");
		iap.shopType=iapShopType;
		iap.SetVideoUnlockCallback(id,OnUnlock);
	}
	void ShowFullAdAlert(){
		// An empty id does nothing. In the editor the icon unlocks directly; otherwise it unlocks
		// only when the ad callback reports true.
		if(!string.IsNullOrEmpty(id)){
			if(Application.isEditor){
				OnUnlock();
			}else{
				WFrame.PlugIn.PluginManager.Instance.ShowInterstitialRewardAd((flag)=>{
					if(flag){
						OnUnlock();
					}
				});
			}
		}
	}
	void OnAdsRemoveHandler(AdType adType){
		if(adType==AdType.Video){
			// Detaches itself first, so a single video close unlocks only once.
			WFrame.PlugIn.PluginManager.Instance.OnAdsRemoveHandler-=OnAdsRemoveHandler;
			OnUnlock();
		}
	}
	void ShowIapPopUp(){
		// Only opens the purchase panel; unlocking is not done here.
		Transform panel = Instantiate(Resources.Load<Transform>("IapPopUp"));
		panel.SetParent (GameObject.FindGameObjectWithTag("Canvas").transform);
		panel.localScale=Vector3.one;
		panel.localPosition=Vector3.zero;
	}

	void OnUnlock(){
		Unlock();
		WFrame.AudioManager.Instance.PlaySoundEffect("UI/KeyUnlock");
		Transform particle = Instantiate(Resources.Load<Transform>("IconParticle"));
		particle.SetParent(transform);
		particle.localScale=Vector3.one;
		particle.localPosition=Vector3.zero;
		Destroy(particle.gameObject,3f);
		Sequence s = DOTween.Sequence();
		// Uses the scale read while building the sequence. From 1 it grows to 1.2 over 0.2 s, then
		// returns to 1.
		s.Append(transform.DOScale(transform.localScale.x+0.2f,0.2f));
		s.Append(transform.DOScale(transform.localScale.x,0.2f));
		s.Play();
	}
	/// <summary>
	/// Pass save false to clear the lock visuals without writing to UnlockManager. Repeat calls are
	/// harmless because the overlay is checked before it is destroyed.
	/// </summary>
	public void Unlock(bool save = true){
		if(save){
			UnlockManager.instance.SaveSideIconUnlock(this);
		}
		if(m_lockImg){
			Destroy(m_lockImg.gameObject);
		}
		if(m_tg){
			m_tg.interactable=true;
		}
		m_lockImg=null;
	}

	void OnToggleChange(bool flag){
		// Fires only when the Toggle turns on from off. Turning it off, or setting the value it
		// already has, records the value without invoking.
		if(flag && m_tg_default!=flag){
			onClickEvent.Invoke();
		}
		m_tg_default=flag;
	}

}
