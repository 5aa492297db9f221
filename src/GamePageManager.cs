/*
 * Base behaviour for game pages that pauses time during video ads, plays shared particle and sound
 * feedback, and puts up scene locks. Start subscribes to the ad events, publishes this page
 * through the static instance, hides retained objects, switches the particle objects on and begins
 * preloading. When the base class reports preloading done, the unlock listeners are added, the
 * subclass Init runs, and OnLoadingRemoved follows once any loading screen has gone. PlayParticle
 * is static and reads the instance set in Start. OnDestroy undoes both sets of subscriptions.
 */
using System;
using UnityEngine;
using WFrame;
using WFrame.Resource;
using WFrame.PlugIn;

public abstract class GamePageManager : BasePageManager {
	#region Vars

	[Header("Particles")]
	public ParticleSystem levelfinishParticle;
	public ParticleSystem togetherParticle;
	public ParticleSystem quanpingParticle;
	public ParticleSystem quanpingsmallParticle;

	[Space]
	[HideInInspector]
	public bool STEP_1;
	[Space]
	[HideInInspector]
	public bool STEP_2;
	[Space]
	[HideInInspector]
	public bool STEP_3;
	[Space]
	[HideInInspector]
	public bool STEP_4;
	[Space]
	[HideInInspector]
	public bool STEP_5;

	/// <summary>
	/// Set in Start, so the page that started last is the one PlayParticle uses; a page must have
	/// started before PlayParticle is called.
	/// </summary>
	public static GamePageManager gamePageInstance;

	protected string[] sounds = new string[]{"common 1","common 2","common 3","common 4","common 5","common 6","common 7","common 8","common 9"};
	/// <summary>
	/// Starting at -1 matches no index, so the first random pick is never re-rolled.
	/// </summary>
	private int m_soundIndex = -1;
	/// <summary>
	/// randCount is the play interval and m_randCount the running counter. Because the counter
	/// starts at the interval, the first PlayRandomSound wraps to 0 and plays.
	/// </summary>
	protected int randCount = 3;
	private int m_randCount = 3;

	private AudioSource m_soundAudio;

	#endregion

	#region Abstract

	protected abstract void Init();

	protected abstract void OnLoadingRemoved();

	#endregion

	protected virtual void Start()
	{
		PluginManager.Instance.OnAdsShowHandler+=OnAdsShowHandler;
		PluginManager.Instance.OnAdsRemoveHandler+=OnAdsRemoveHandler;
		gamePageInstance = this;
		// Hides every non-null retained object from GameData before this page sets itself up.
		foreach(var item in WFrame.GameData.Instance.Retains){
			if(!ReferenceEquals(item.Value,null)){
				item.Value.SetActive(false);
			}
		}
		SetParticleActive();
		StartPreLoad();
	}

	private void SetParticleActive(){
		if(levelfinishParticle){
			levelfinishParticle.gameObject.SetActive(true);
		}
		if(togetherParticle){
			togetherParticle.gameObject.SetActive(true);
		}
		if(quanpingParticle){
			quanpingParticle.gameObject.SetActive(true);
		}
		if(quanpingsmallParticle){
			quanpingsmallParticle.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The sound falls back to a per-type default effect. An unknown type leaves particle null, so
	/// nothing plays. With isNew, a clone is played instead of the shared system, so overlapping
	/// bursts don't restart each other; the clone is destroyed after 5 seconds.
	/// </summary>
	public static void PlayParticle(EGameParticle eType, Vector3 position, string effect = null, bool isNew = false){
		ParticleSystem particle = null;
		string defaultEffect = null;
		switch(eType){
		case EGameParticle.LEVELFINISH:
			particle = gamePageInstance.levelfinishParticle;
			defaultEffect = "UI/MagicWand";
			break;
		case EGameParticle.QUANPING:
			particle = gamePageInstance.quanpingParticle;
			defaultEffect = "UI/magic";
			break;
		case EGameParticle.QUANPINGSMALL:
			particle = gamePageInstance.quanpingsmallParticle;
			defaultEffect = "UI/theStarsFlash";
			break;
		case EGameParticle.TOGETHER:
			particle = gamePageInstance.togetherParticle;
			defaultEffect = "UI/shiny";
			break;
		default:
			break;
		}
		if(particle==null){
			return;
		}
		if(string.IsNullOrEmpty(effect)){
			effect = defaultEffect;
		}
		if(isNew){
			GameObject origin = particle.gameObject;
			GameObject clone = Instantiate(origin, origin.transform.position, origin.transform.rotation);
			clone.transform.position = origin.transform.position;
			clone.transform.localScale = origin.transform.localScale;
			clone.transform.rotation = origin.transform.rotation;
			clone.transform.position = Vector3.one*1024f;
			clone.transform.SetParent(particle.transform.parent);
			particle = clone.GetComponent<ParticleSystem>();
			Destroy(clone,5f);
		}
		particle.transform.position = position;
		particle.Play();
		if(!string.IsNullOrEmpty(effect)){
			WFrame.AudioManager.Instance.PlaySoundEffect(effect);
		}
	}

	private void OnAdsShowHandler(AdType at){
		if(at==AdType.Video){
			// A time scale of 0 freezes scaled gameplay while the video shows; the remove handler
			// restores 1.
			Time.timeScale=0;
		}
	}

	private void OnAdsRemoveHandler(AdType at){
		if(at==AdType.Video){
			Time.timeScale=1;
		}
	}

	protected override void PreLoadComplete()
	{
		base.PreLoadComplete();

		// Added only after preloading, and removed again in OnDestroy.
		Messenger.AddListener(GameManager.EVENT_UNLOCK_CONTENT, OnUnlockContents);
		Messenger.AddListener(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevels);
		// Init runs before RemoveLoading, so the subclass is set up before OnLoadingRemoved fires.
		Init ();
		RemoveLoading();
	}

	protected void RemoveLoading(){
		// With a loading screen, OnLoadingRemoved waits for its removal callback; without one, it
		// runs at once.
		if (Loading.current) {//加载完成,加载界面过场
			Loading.current.OnRemoved += (loading) => {
				OnLoadingRemoved();
			};
			Loading.current.Remove ();
		} else {
			OnLoadingRemoved();
		}
	}

	protected virtual void OnUnlockContents(){

	}

	protected virtual void OnUnlockLevels(){

	}

	private AudioSource soundAudio{
		get{
			// Adds the AudioSource on first use only, set to play once and not on awake.
			if(!m_soundAudio){
				m_soundAudio = gameObject.AddComponent<AudioSource>();
				m_soundAudio.loop = false;
				m_soundAudio.playOnAwake = false;
			}
			return m_soundAudio;
		}
	}

	public void SetSounds(string[] snd){
		sounds = snd;
	}

	public void ResetSoundRandCount(){
		m_randCount = randCount;
	}

	/// <summary>
	/// Plays only when the counter wraps to 0. With randCount 3 after a play (counter 0), calls
	/// raise it to 1, then 2, then 3, which resets to 0 and plays, so one call in three plays.
	/// After ResetSoundRandCount, the next call plays.
	/// </summary>
	public void PlayRandomSound(){
		m_randCount ++;
		if(m_randCount >= randCount){
			m_randCount = 0;
		}
		if(m_randCount == 0){
			// Re-rolls until the pick differs from the last sound, unless there is just one sound.
			while(true){
				int index = UnityEngine.Random.Range(0,sounds.Length);
				if(m_soundIndex != index || sounds.Length < 2){
					m_soundIndex = index;
					break;
				}
			}
			AudioClip clip = Resources.Load<AudioClip>(sounds[m_soundIndex]);
			soundAudio.PlayOneShot(clip,1f);
		}
	}

	public void PlayRandomSoundImmediately(){
		// Plays now but still advances the counter. From 1 it becomes 2, so the next
		// PlayRandomSound wraps and plays.
		m_randCount ++;
		while(true){
			int index = UnityEngine.Random.Range(0,sounds.Length);
			if(m_soundIndex != index || sounds.Length < 2){
				m_soundIndex = index;
				break;
			}
		}
		AudioClip clip = Resources.Load<AudioClip>(sounds[m_soundIndex]);
		soundAudio.PlayOneShot(clip,1f);
	}

	public void PlayAudio(string path, bool addRandomCount = true){
		// By default this also advances the random-sound counter, shifting when the next random
		// sound plays.
		if(addRandomCount){
			m_randCount ++;
		}
		AudioClip clip = Resources.Load<AudioClip>(path);
		soundAudio.PlayOneShot(clip,1f);
	}

	public void StopSound(){
		soundAudio.Stop();
	}

	public void ShowSceneLock(string sceneId, Action onLockRemoved){
		// The debug flag skips the check and reports the scene as unlocked at once.
		if(WFrame.GameKit.DEBUG.SCENE_NO_LOCK){
			if(onLockRemoved!=null){
				onLockRemoved();
			}
			return;
		}

		if(!UnlockManager.instance.GetMapSceneUnlockStatus(sceneId)){
			// A locked scene spawns the lock prefab under the Canvas and hands it the id and
			// callback. The controller is enabled last, after both are set.
			Transform instance = Instantiate(Resources.Load<Transform> ("SceneLocked"));
			ScenLockedController lockController = instance.GetComponent<ScenLockedController>();
			lockController.unlockId=sceneId;
			lockController.removed=onLockRemoved;
			Transform parent = GameObject.FindWithTag("Canvas").transform;
			instance.SetParent(parent);
			instance.SetAsLastSibling();
			instance.localScale = Vector3.one;
			instance.localPosition = Vector3.zero;
			lockController.enabled=true;
		}else{
			if(onLockRemoved!=null){
				onLockRemoved();
			}
		}
	}

	protected override void OnDestroy()
	{
		// Matches the listeners added in PreLoadComplete and the ad handlers added in Start.
		Messenger.RemoveListener(GameManager.EVENT_UNLOCK_CONTENT, OnUnlockContents);
		Messenger.RemoveListener(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevels);

		PluginManager.Instance.OnAdsShowHandler-=OnAdsShowHandler;
		PluginManager.Instance.OnAdsRemoveHandler-=OnAdsRemoveHandler;

		base.OnDestroy ();
	}

}
