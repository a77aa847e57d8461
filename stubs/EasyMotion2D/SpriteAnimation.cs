// Stand-in for EasyMotion2D's animation (SpriteAnimation, SpriteAnimationClip, SpriteAnimationEvent): named clips played on game time, their events sent to the GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMotion2D
{
	[Serializable]
	public class SpriteAnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class SpriteAnimationClip : ScriptableObject
	{
		public float length;
		public WrapMode wrapMode;
		public List<SpriteAnimationEvent> events = new List<SpriteAnimationEvent>();
	}

	public class SpriteAnimation : MonoBehaviour
	{
		public float timeScale = 1f;
		[SerializeField] List<string> mNames = new List<string>();
		[SerializeField] List<SpriteAnimationClip> mClips = new List<SpriteAnimationClip>();
		[SerializeField] List<WrapMode> mModes = new List<WrapMode>();
		int mCurrent = -1;
		float mTime;
		bool mPlaying;
		bool mPaused;
		int mPlayCount;

		public bool isPlaying
		{
			get { return mPlaying; }
		}

		public void AddClip(SpriteAnimationClip clip, string newName)
		{
			int i = mNames.IndexOf(newName);
			if (i < 0)
			{
				mNames.Add(newName);
				mClips.Add(clip);
				mModes.Add(clip.wrapMode);
			}
			else
			{
				mClips[i] = clip;
				mModes[i] = clip.wrapMode;
			}
		}

		public void Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			int i = mNames.IndexOf(name);
			if (i < 0)
			{
				return;
			}
			if (i != mCurrent || !mPlaying)
			{
				mCurrent = i;
				mTime = 0f;
				mPlaying = true;
				mPlayCount++;
			}
			mPaused = false;
		}

		public bool IsPlaying(string name)
		{
			return mPlaying && mNames[mCurrent] == name;
		}

		public void Pause(string name)
		{
			if (IsPlaying(name))
			{
				mPaused = true;
			}
		}

		public void Resume(string name)
		{
			if (IsPlaying(name))
			{
				mPaused = false;
			}
		}

		public void Stop()
		{
			mPlaying = false;
			mPaused = false;
			mTime = 0f;
			mPlayCount++;
		}

		void Update()
		{
			if (!mPlaying || mPaused)
			{
				return;
			}
			SpriteAnimationClip clip = mClips[mCurrent];
			WrapMode mode = mModes[mCurrent];
			if (mode == WrapMode.ClampForever && mTime >= clip.length)
			{
				return;
			}
			float to = mTime + Time.deltaTime * timeScale;
			int play = mPlayCount;
			while (true)
			{
				bool end = to >= clip.length;
				if (!Fire(clip, mTime, end ? clip.length : to, end, play))
				{
					return;
				}
				if (!end)
				{
					mTime = to;
					return;
				}
				if (mode == WrapMode.Loop && clip.length > 0f)
				{
					to -= clip.length;
					mTime = 0f;
					continue;
				}
				mTime = clip.length;
				mPlaying = mode == WrapMode.ClampForever;
				return;
			}
		}

		bool Fire(SpriteAnimationClip clip, float from, float to, bool inclusive, int play)
		{
			foreach (SpriteAnimationEvent evt in clip.events.ToArray())
			{
				if (evt.time >= from && (evt.time < to || (inclusive && evt.time <= to)))
				{
					mTime = evt.time;
					gameObject.SendMessage(evt.functionName, evt, SendMessageOptions.DontRequireReceiver);
					if (play != mPlayCount || mPaused || !this)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
