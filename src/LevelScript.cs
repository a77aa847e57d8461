/*
 * Loads a level's spawn table from a Resources asset into a time-ordered event list and fires
 * those events as the level clock runs. RunLevelTable sends Background and Foreground rows to
 * GameManager and turns Enemy rows into timed spawn events; StartLevelTick then starts the clock.
 * Update advances the clock while not paused, fires due events, and refreshes the timer label and
 * the static progress fraction. After the last event the clock stops and GameManager starts
 * checking for a win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelScript : MonoBehaviour {
	public GameManager mGameManager;
	public float mLevelFloor;
	List<CLevelEvent> mEventList;
	/// <summary>
	/// Index of the next event to fire; -1 means the clock is stopped, both before StartLevelTick
	/// and after the final event.
	/// </summary>
	private int mCurrentEvent = -1;
	private float mLevelTick;

	public static float mPercent;
	/// <summary>
	/// Denominator for mPercent; it starts at float max so progress stays near zero until a table
	/// sets it to the last event's time.
	/// </summary>
	public static float mMaxTick = 3.402823466e+38F;

	public bool mPause;
	public void PauseScript(bool pause) {
		mPause = pause;
	}

	public UILabel Label_Timer;

	// Use this for initialization
	void Start () {
		mLevelTick = 0;
		mPercent = 0;
	}

	// Update is called once per frame
	void Update () {
		if(mCurrentEvent >= 0 && !mPause){
			mLevelTick += Time.deltaTime;
			if(mLevelTick > mEventList[mCurrentEvent].mTime){
				RunList();
			}

			mPercent = (float)mLevelTick/(float)mMaxTick;

			Label_Timer.text = ((int)mLevelTick).ToString();
		}
	}

	/// <summary>
	/// Call this after RunLevelTable; with an empty list the clock stays stopped.
	/// </summary>
	public void StartLevelTick(){
		if(mEventList.Count > 0){
			mCurrentEvent = 0;
			mLevelTick = 0;
		}
	}
	
	public void RunLevelTable(string levelName){
		mLevelTick = 0;
		string levelPath = "Level/" + levelName;
		Object obj = Resources.Load(levelPath);

		if(obj){
			
			mEventList = new List<CLevelEvent>();
			OOFormArray array = OOFormArray.ReadFormAsset(levelPath);
			if (array.mRowCount >= 5) {
					// Index j starts at 1, so entry 0 is never read as an event. Empty cells are
					// dropped, so the remaining values close up and args[0] is the row type.
					for (int j = 1; j < array.mLineCount; j++) {
						List<string> args = new List<string>();
						for (int i = 0; i < array.mRowCount; i++) {
							if (array.mData[i][j] != string.Empty) {
								args.Add(array.mData[i][j]);
							}
						}
						if (array.mData[0][j].StartsWith("Enemy")) {
							AddEnemy(args.ToArray());
						}
						else if (array.mData[0][j].StartsWith("Background")) {
							SetBackground(args.ToArray());
						}
						else if(array.mData[0][j].StartsWith("Foreground")) {
							SetForeground(args.ToArray());
						}
					}
			}

			if(mEventList.Count > 0){
				mMaxTick = mEventList[mEventList.Count - 1].mTime;
			}
		}
	}

	void SetBackground(string[] args){
		if(args.Length == 3){
			int bRepeat = int.Parse(args[2]);
			mGameManager.SetBackground(args[1], bRepeat);
		}
	}

	void SetForeground(string[] args){
		if(args.Length == 3){
			int bRepeat = int.Parse(args[2]);
			mGameManager.SetForeground(args[1],bRepeat);
		}
	}

	void SetBackground(string line){
		string[] args = line.Split(' ');
		if(args.Length == 3){
			int bRepeat = int.Parse(args[2]);
			mGameManager.SetBackground(args[1], bRepeat);
		}
	}

	void SetBackgroundFar(string line){
		string[] args = line.Split(' ');
		if(args.Length == 2){
			mGameManager.SetBackgroundFar(args[1]);
		}
	}
	//敌人攻击力
	void SetEnemyAttack(string line){
		string[] args = line.Split(' ');
		if(args.Length == 2){
			int attack = int.Parse(args[1]);
			GameDataCenter.mInstance.mLevelEnemyAttack = attack;
		}
	}

	int GetInt(string stringValue, int defaultValue)
	{
		int result;
		if(int.TryParse(stringValue,out result)){
			return result;
		}
		return defaultValue;
	}

	float GetFloat(string stringValue, float defaultValue)
	{
		float result;
		if(float.TryParse(stringValue,out result)){
			return result;
		}
		return defaultValue;
	}

	/// <summary>
	/// Expects 4 or 5 values: type, time, direction, enemy and an optional level; any other count
	/// is ignored. For example, Enemy 12_15 1 3_5 gives a time drawn from 12 to 15, direction 1, an
	/// enemy id from 3 to 5, and level 1.
	/// </summary>
	void AddEnemy(string[] args){
		if(args.Length == 5 || args.Length ==4){
			CLevelEvent levelEvent = new CLevelEvent();
			levelEvent.mHashTable = new Hashtable();
			levelEvent.mEvent = ELevelEvent.AddEnemy;

			string[] timeArgs = args[1].Split('_');
			if(timeArgs.Length == 1){
				levelEvent.mTime = float.Parse(timeArgs[0]);
			}
			else if(timeArgs.Length == 2){
				levelEvent.mTime = Random.Range(float.Parse(timeArgs[0]),float.Parse(timeArgs[1]));
			}

			levelEvent.mHashTable["direction"] = int.Parse(args[2]);

			if(args[3].IndexOf('_') != -1){
				string[] enemyArgs = args[3].Split('_');
				if(enemyArgs.Length == 2){
					// Integer Random.Range excludes its maximum, so the +1 makes both ends
					// possible: 3_5 yields 3, 4 or 5.
					levelEvent.mHashTable["enemy"] = Random.Range(GetInt(enemyArgs[0],1),GetInt(enemyArgs[1],1) + 1);
				}
				else{
					levelEvent.mHashTable["enemy"] = 1;
				}
			}
			else if(args[3].IndexOf(',') != -1){
				string[] enemyArgs = args[3].Split(',');
				int nIndex = Random.Range(0,enemyArgs.Length);
				levelEvent.mHashTable["enemy"] = GetInt(enemyArgs[nIndex],1);
			}
			else{
				levelEvent.mHashTable["enemy"] = GetInt(args[3],1);
			}

			if(args.Length == 5){
				levelEvent.mHashTable["level"] = int.Parse(args[4]);
			}
			else{
				levelEvent.mHashTable["level"] = 1;
			}

			AddEvent(levelEvent);
		}
	}

	void AddEnemy(string line){
		string[] args = line.Split(' ');
		AddEnemy(args);
	}

	/// <summary>
	/// Insertion keeps the list ordered by time, and an event with an equal time goes after the
	/// existing ones; for example, adding 5 to times 2,5,5,8 inserts at index 3.
	/// </summary>
	void AddEvent(CLevelEvent levelEvent){
		int nSite = 0;
		foreach(CLevelEvent tempLevelEvent in mEventList){
			if(tempLevelEvent.mTime > levelEvent.mTime){
				break;
			}
			nSite++;
		}
		mEventList.Insert(nSite,levelEvent);
	}

	void RunEvent(CLevelEvent levelEvent){
		if(levelEvent.mEvent == ELevelEvent.AddEnemy){
			mGameManager.CreateEnemy((int)levelEvent.mHashTable["direction"],(int)levelEvent.mHashTable["enemy"],(int)levelEvent.mHashTable["level"]);
		}
	}

	/// <summary>
	/// Fires each passed event from the current index on, so several events due in one frame all
	/// run. Running off the end sets the index to -1, which stops Update's clock, and triggers the
	/// win check.
	/// </summary>
	void RunList(){
		int nEventIndex = mCurrentEvent;
		for(;nEventIndex < mEventList.Count;nEventIndex ++){
			if(mEventList[nEventIndex].mTime < mLevelTick){
				RunEvent(mEventList[nEventIndex]);
			}
			else{
				break;
			}
		}

		mCurrentEvent = nEventIndex;
		if(mCurrentEvent >= mEventList.Count){
			mCurrentEvent = -1;
			EventLastEnemy();
		}
	}

	void EventLastEnemy(){
		mGameManager.StartCheckWin();
	}

}
