using UnityEngine;
using EasyMotion2D;

/// <summary>
/// Wraps a SpriteAnimation with pause tracking and a one-shot message when playback ends.
/// Subclasses hook in through OnStart and OnUpdate.
/// </summary>
public class SpriteAnimationControl : MonoBehaviour {

	public SpriteAnimation mAnimation;

	public EasyMotion2D.SpriteRenderer mRender;
	
	public string mPlayingAnimation = string.Empty;

	public bool mIsPausing = false;

	bool mIsSendMessage = false;
	public GameObject mObjectTarget;
	public string mMessage;

	// Use this for initialization
	void Start () {
		mAnimation = GetComponent<SpriteAnimation>();
		mRender = GetComponent<EasyMotion2D.SpriteRenderer>();
		OnStart();
	}
	
	public virtual void OnStart(){}

	// Update is called once per frame
	public virtual void OnUpdate(){}

	/// <summary>
	/// 添加动作片段
	/// </summary>
	/// <param name="animationClip">Animation clip.</param>
	/// <param name="animationName">Animation name.</param>
	void AddClip(SpriteAnimationClip animationClip, string animationName)
	{
		mAnimation.AddClip(animationClip, animationName);
	}

	void Update()
	{
		// Sends once, on the first frame the animation is not playing, then clears the flag.
		if (mIsSendMessage) {
			if (!mAnimation.isPlaying) {
				mObjectTarget.SendMessage(mMessage);
				mIsSendMessage = false;
			}
		}

		OnUpdate ();
	}

	/// <summary>
	///  正在播放执行任何动作
	/// </summary>
	/// <returns>如果此对象正在做动作 <c>true</c>.</returns>
	public bool IsPlaying()
	{
		// A paused animation counts as not playing.
		if (mAnimation.isPlaying) {
			if (mIsPausing) {
				return false;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// 动画是否在播放
	/// </summary>
	/// <returns><c>true</c>如果此对象在动作正常执行 <c>上一页</c>.</returns>
	/// <param name="animationName">动作名称.</param>
	public bool IsPlaying(string animationName)
	{
		return mAnimation.IsPlaying (animationName);
	}
	
	/// <summary>
	/// 继续动作执行
	/// </summary>
	public void Play()
	{
		if (mIsPausing) {
			mIsPausing = false;
			mAnimation.Resume(mPlayingAnimation);
		}
	}
	
	/// <summary>
	/// 播放动画
	/// </summary>
	/// <param name="animationName">动作名称</param>
	public void Play(string animationName)
	{
		// Requesting the running animation only resumes it if paused, rather than restarting it.
		if (animationName == mPlayingAnimation && mAnimation.isPlaying) {
			Play ();
		} else {
			mIsPausing = false;
			if(mAnimation != null)
				mAnimation.Play (animationName, UnityEngine.PlayMode.StopSameLayer);
			
			mPlayingAnimation = animationName;
		}
	}
	
	/// <summary>
	/// 播放动画并且回调发送message
	/// </summary>
	/// <param name="animationName">动作名称</param>
	/// <param name="targetObject">对象</param>
	/// <param name="message">message信息</param>
	public void Play(string animationName, GameObject targetObject, string message)
	{
		// Overwrites any pending callback; only one target and message are tracked at a time.
		Play (animationName);
		mObjectTarget = targetObject;
		mMessage = message;
		mIsSendMessage = true;
	}

	/// <summary>
	/// 暂停动作
	/// </summary>
	public void Pause()
	{
		mAnimation.Pause (mPlayingAnimation);
		mIsPausing = true;
	}
	
	/// <summary>
	/// 停止动作
	/// </summary>
	public void Stop()
	{
		// Clearing the name makes the next Play of the same animation start it afresh.
		mAnimation.Stop ();
		mPlayingAnimation = string.Empty;
	}

}
